/*
 * Networked horde member that is either a leader or a follower tied to a leader through the synced
 * leaderId. The leader's hordemembers is the shared count that followers read for speed, strength
 * and naming. On the server, brains eaten by any member are credited to the leader, whose Update
 * spawns a follower via CallSpawn each time a doubling threshold is reached. Collisions between
 * different hordes compare strenght: the weaker member dies and the stronger one's leader may
 * recruit. Clients resolve the leader by polling, and owning clients attach movement and steering
 * components.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using Facebook.Unity;

[DisallowMultipleComponent]
public class zombieBehaviour : NetworkBehaviour
{
    public GameObject netPrefab;
    NetworkHash128 ChunkAssetId;
    public GameObject stainPrefab;
    [SyncVar]
    public string fbid;
    [SyncVar]
    public string playerName;
    [SyncVar]
    public int hordeid;
    [SyncVar]
    public bool isLeader;
    [SyncVar]
    public int hordemembers;
    [SyncVar]
    public uint leaderId;
    [SyncVar]
    public uint level;
    [SyncVar]
    public bool isBOT;
    public bool isDead;
    public AudioClip bitesound;
    public GameObject leader;
    public GameObject skull;
    /// <summary>
    /// Recomputed each server Update from the leader's member count and distance, and compared in
    /// trigger.
    /// </summary>
    public float strenght;
    [SyncVar]
    public int brains;
    /// <summary>
    /// Brains eaten since the last brain-driven spawn; only a leader's value grows, since EatBrain
    /// is called on the leader.
    /// </summary>
    int foodcount;
    [SyncVar]
    public float startSpeed=3;
    public float TTL;
    [SyncVar]
    public int killed;
    public int actualhordemax=1;
    /// <summary>
    /// Cap on hordemembers in CallSpawn; bot hordes stop at maxHorde / 3, i.e. 10.
    /// </summary>
    static int maxHorde = 30;
    /// <summary>
    /// Doubles after each spawn, so spawns come after 2, then 4 more, then 8 more brains.
    /// </summary>
    int brainTarget=2;
    /// <summary>
    /// Counted down only on bot leaders; once below zero, every member of that horde kills itself
    /// in Update.
    /// </summary>
    public float selfDestructTimer;
    // Use this for initialization
    void Start()
    {
        if (isLeader)
        {
            
            GetComponent<Rigidbody>().mass = 3;
        }
      
        StartCoroutine(doCheck());
    }


    public void onSetDead(bool value)
    {
        if (value) { 
            
            this.gameObject.SetActive(false);
        

                if (isLeader && isLocalPlayer) {
                Debug.Log("onSetDead");
            }
        
        }
    }

    IEnumerator doCheck()
    {
        yield return new WaitForSeconds(0.5f);
        // Fetched once after the delay; a SteeringAgent added later is not seen by this loop.
        Steer2D.SteeringAgent agent = gameObject.GetComponent<Steer2D.SteeringAgent>();

        while (isActiveAndEnabled && !isDead)
        {
            if (agent != null )
            {
                
                if (leader != null)
                {
                    int members = leader.GetComponent<zombieBehaviour>().hordemembers;
                    // E.g. startSpeed 3 with 10 members gives 3 - 1 = 2; a speed below startSpeed
                    // / 5 leaves the motor's speed unchanged rather than clamping it.
                    float speed = startSpeed - Mathf.Log10(members);
                    if (speed >= startSpeed / 5.0f)
                    {

                    GetComponent<CharacterMotor>().speed = speed;
                    }
                }

            }

            yield return new WaitForSeconds(1);
        }

    }

    /// <summary>
    /// Attaches movement and input components if missing; followers also get steering, flocking and
    /// a Seek aimed at leader. Runs on the owning client and, for bot hordes, on the server.
    /// Seek.Target is set only when the Seek is newly added.
    /// </summary>
    void addComponents()
    {
        if (GetComponent<CharacterCollider>() == null)
        {
            gameObject.AddComponent<CharacterCollider>();
        }
        if (GetComponent<CharacterMotor>() == null)
        {
            gameObject.AddComponent<CharacterMotor>();
        }
        if (GetComponent<CharacterInputController>() == null)
        {
            gameObject.AddComponent<CharacterInputController>();
        }
       
        if (!isLeader)
        {

            if (GetComponent<Steer2D.SteeringAgent>() == null)
            {
                gameObject.AddComponent<Steer2D.SteeringAgent>();
            }
            if (GetComponent<Steer2D.Flock>() == null)
            {
                gameObject.AddComponent<Steer2D.Flock>();
            }
            if (GetComponent<Steer2D.Seek>() == null)
            {
                Steer2D.Seek seeker = gameObject.AddComponent<Steer2D.Seek>();
                seeker.Target=leader;

            }

        }

    }



    public override void OnStartServer()
    {
        base.OnStartServer();
      
        // Built before a leader overwrites leaderId; only the follower branch uses it.
        NetworkInstanceId leaderid = new NetworkInstanceId(leaderId);
        if (isLeader)
        {
            leader = gameObject;
            // Followers spawned by CallSpawn copy this id, which is how they find this leader.
            leaderId = netId.Value;
            name = hordeid + "-" + "leader";
            if (isBOT)
            {
                name += "-BOT";
            }
        }
        else
        {
            leader = NetworkServer.FindLocalObject(leaderid);
            name = hordeid + "-" + leader.GetComponent<zombieBehaviour>().hordemembers;
            if (isBOT)
            {
                name += "-BOT";
            }
        }
        // Bot hordes have no owning client, so the server attaches the controlling components
        // itself.
        if (leader != null)
        {
            if (leader.GetComponent<zombieBehaviour>().isBOT)
            {
                addComponents();

            }
        }


    }


    public override void OnStartAuthority()
    {
        base.OnStartAuthority();
        // The owning client drives movement, so it is the one that needs the components.
        addComponents();
    
        SuperNetwokManager.instance.localPlayerSpawned();
    }
    public override void OnStartClient()
    {
        base.OnStartClient();
      
        if (isLeader)
        {
            leader = gameObject;
            leaderId = netId.Value;
            name = hordeid + "-" + "leader";

        }
        else
        {
            // The leader may not exist yet on this client, so it is looked up by polling.
            StartCoroutine(waitForLeaderSpawn());
        }

    
    }

    public override void OnStartLocalPlayer() {
        base.OnStartLocalPlayer();
        if (isLeader)
        {
            leader = gameObject;
            leaderId = netId.Value;
            // The local player's leader is marked with a leading "*" and registered as the
            // manager's localLeader.
            name = "*" + hordeid + "-" + "leader";
            SuperNetwokManager.localLeader = gameObject;

        }
       

    }

    /// <summary>
    /// Retries once per frame until the leader is found, then names this follower after the
    /// leader's current member count.
    /// </summary>
    IEnumerator waitForLeaderSpawn()
    {
        while (true)
        {
        

            leader = ClientScene.FindLocalObject(new NetworkInstanceId(leaderId));
            if (leader != null)
            {
                name = hordeid + "-" + leader.GetComponent<zombieBehaviour>().hordemembers;
            }

            if (leader != null)
            {
                break;
            }
            yield return null;
        }
    }

    [Server]
    public void CallSpawn(int horde,zombieBehaviour lead)
    {
        // Runs on the leader; the count is raised before spawning, so the new member's name uses
        // the incremented value.
        if (hordemembers >= maxHorde) {

            return;
        }

        hordemembers = hordemembers+1;



         // The member count has already been raised at this point, so a bot horde at its cap
         // takes it back.
         if (isBOT && hordemembers > maxHorde / 3)
        {
            hordemembers = hordemembers-1;

            return;
        }

        // Spawn spread grows with the horde; e.g. 9 members allow an offset up to 3.5 before y is
        // flattened onto the ground plane.
        Vector3 points = UnityEngine.Random.insideUnitSphere * (0.5f+ Mathf.Sqrt(hordemembers));
      
       
        points.y = 0;

        Vector3 start = this.transform.position+ points;

        GameObject go = Instantiate(netPrefab, start, Quaternion.identity);
        go.name = horde + "-" + lead.hordemembers;
      
      

        go.GetComponent<zombieBehaviour>().hordeid = horde;
        go.GetComponent<zombieBehaviour>().isLeader = false;
        // SyncVars set before spawning travel with the spawn, so the new member's OnStartServer
        // and clients can resolve the leader.
        go.GetComponent<zombieBehaviour>().leaderId = lead.leaderId;
        
        if (isBOT)
        {
            go.GetComponent<zombieBehaviour>().isBOT = true;
            NetworkServer.Spawn(go);
          

        }
        else
        {
            // The owning player gets authority over the new follower, so its client runs
            // OnStartAuthority and addComponents.
            NetworkServer.SpawnWithClientAuthority(go, this.connectionToClient);
        }
        SuperNetwokManager.instance.cachez.Add(go);

    }

    [Server]
    public void CallSpawn()
    {
        CallSpawn(hordeid, this);

    }

    /// <summary>
    /// Instantiates netPrefab at the position whatever assetId is given; UnSpawn simply destroys
    /// the object.
    /// </summary>
    public GameObject Spawn(Vector3 position, NetworkHash128 assetId)
    {
        Debug.Log("called SpawnChunk for " + assetId.ToString());
        GameObject go = Instantiate(netPrefab, position, Quaternion.identity);
        return go;
    }

    public void UnSpawn(GameObject spawned)
    {
       
        Destroy(spawned);
    }

    /// <summary>
    /// ServerCallback makes this run only on the server.
    /// </summary>
    [ServerCallback]
    void Update()
    {
        if (isDead) {
            this.gameObject.SetActive(false);
        }
        TTL += Time.deltaTime;
        Vector3 pos = transform.position;
        // Pins every member to a fixed height.
        pos.y = -0.025f;
        transform.position = pos;



        if (leader == null)
        {
            return;
        }
        zombieBehaviour leaderbh = leader.GetComponent<zombieBehaviour>();
        if (isLeader && isBOT)
        {
            selfDestructTimer -= Time.deltaTime;
        }
        // Applies to the bot leader itself as well as its followers.
        if (leaderbh.isBOT && leaderbh.selfDestructTimer<0)  {
            CmdKillme();
        }
        // Only a leader's foodcount grows, so only leaders spawn from brains.
        if (foodcount >= brainTarget)
        {
            foodcount = 0;
            brainTarget = brainTarget * 2;
            CallSpawn();

        }

            if (leader == null)
        {
            return;
        }
        float distanceFromleader = Vector3.Distance(this.transform.position, leader.transform.position);

        // Square-rooted distance; above 10 means more than 100 units from the leader.
        distanceFromleader = Mathf.Sqrt(distanceFromleader);

        if (distanceFromleader < 1)
        {
            distanceFromleader = 1;

        }

        // E.g. 8 members give strength 3; members far from their leader drop to 0.5 and lose most
        // fights.
        strenght = Mathf.Sqrt(leaderbh.hordemembers+1);
        if (strenght < 1)
        {
            strenght = 1;
        }
        if (distanceFromleader > 10)
        {
            strenght = 0.5f;
        }

    }


    /// <summary>
    /// brains is the running total, while foodcount is reset by each spawn.
    /// </summary>
    public void braineaten() {
        brains = brains + 1;
        foodcount = foodcount + 1;
    }

    [Server]
    public void EatBrain(GameObject brain)
    {
        CallUnSpawnBrain(brain);
        braineaten();



    }

    [Server]
    public void CallUnSpawnBrain(GameObject o)
    {
        if (o == null) {
            return;
        }
        // The null check above keeps the manager's brain count from dropping for a brain that is
        // already gone.
        SuperNetwokManager.brains--;

        NetworkServer.Destroy(o);
    }

    void OnTriggerEnter(Collider collider)
    {

        // Both colliding objects get this callback, so each side settles its own outcome: the
        // weaker kills itself and the stronger recruits.
        if (isServer)
        {

            if (collider.gameObject.CompareTag("Brain"))
            {
                if (leader != null)
                {
                    // Brains eaten by any member are credited to the leader.
                    leader.GetComponent<zombieBehaviour>().EatBrain(collider.gameObject);
                }

            }
            else
            {
                trigger(collider);

            }
        }


    }

    void trigger(Collider co) {


        //Collider that entered
        if (co.tag == "Player")
        {
            zombieBehaviour otherMonster = co.GetComponent<zombieBehaviour>();

            if (otherMonster.hordeid != this.hordeid)
            {

                if (NetworkServer.active)
                {
                    // Equal strengths leave both sides untouched.
                    if (otherMonster.strenght > this.strenght)
                    {
                        if (isLeader)
                        {
                            CmdKillLeader();
                        }
                        else
                        {
                            CmdKillme();
                        }


                    }
                    else if (otherMonster.strenght < this.strenght)
                    {
                        // A member without a leader cannot recruit and is removed instead.
                        if (leader == null)
                        {
                            CmdKillme();
                            return;

                        }
                        int hordemem = leader.GetComponent<zombieBehaviour>().hordemembers;

                        if (hordemem < 4)
                        {
                            leader.GetComponent<zombieBehaviour>().addToHorde();

                        }
                        else
                        {
                            // Larger hordes recruit less often; e.g. with 10 members, Chance 0.6
                            // fails the first test but passes hordemem < 14 and Chance > 0.5. At
                            // 26 or more, Chance must exceed 0.9.
                            float Chance = UnityEngine.Random.Range(0.0f, 1.0f);
                            if (hordemem < 8 && Chance > 0.25f)
                            {
                                leader.GetComponent<zombieBehaviour>().addToHorde();

                            }
                            else if (hordemem < 14 && Chance > 0.5f)
                            {
                                leader.GetComponent<zombieBehaviour>().addToHorde();

                            }
                            else if (hordemem < 20 && Chance > 0.75f)
                            {
                                leader.GetComponent<zombieBehaviour>().addToHorde();

                            }
                            else if (hordemem < 26 && Chance > 0.85f)
                            {
                                leader.GetComponent<zombieBehaviour>().addToHorde();

                            }
                            else if (Chance > 0.9f)
                            {
                                leader.GetComponent<zombieBehaviour>().addToHorde();

                            }
                        }
                    }
                }
                else
                {
                    GetComponent<soundSelection>().scream();

                }

            }

        }

    }

    [Server]
    public void CmdKillme()
    {
        // The leader's count goes down even when this object is the leader itself.
        if (leader != null)
        {


            leader.GetComponent<zombieBehaviour>().hordemembers--;
        }


        Vector3 pos = transform.position;
        pos.y = 0;
        // Leaves a networked stain on the ground where the member died.
        GameObject stain = Instantiate(stainPrefab, pos, stainPrefab.transform.rotation);
        NetworkServer.Spawn(stain);

        SuperNetwokManager.instance.cachez.Remove(gameObject);
        NetworkServer.Destroy(gameObject);
        if (isLeader && isBOT)
        {
            SuperNetwokManager.instance.bots--;
        }

    }

    [Server]
    public void CmdKillLeader()
    {

        Vector3 pos = transform.position;
        pos.y = 0.0001f;
        GameObject stain = Instantiate(stainPrefab, pos,stainPrefab.transform.rotation);
       NetworkServer.Spawn(stain);

        SuperNetwokManager.instance.cachez.Remove(gameObject);
        if(!isBOT){    
        
        Debug.Log("killing " + gameObject.name);

        // The stain becomes the connection's player object before the manager removes the player
        // and the leader object is destroyed.
        NetworkServer.ReplacePlayerForConnection(connectionToClient, stain,0);
            SuperNetwokManager.instance.DestroyPlayer(connectionToClient);

            NetworkServer.Destroy(gameObject);

        }
        else
        {
            NetworkServer.Destroy(gameObject);
            SuperNetwokManager.instance.bots--;
        }
        isDead = true;
    }

    public void addToHorde()
    {

      

        // The kill is counted even if CallSpawn refuses because the horde is full.
        killed = killed+1;
        CallSpawn();

    }
    void OnDestroy()
    {

        if (isClient)
        {
            // Clients, including a host, leave a skull where any member was destroyed.
            GameObject deadstain = Instantiate(skull);
            deadstain.transform.position = this.transform.position;
            
            // The local player's leader dying disconnects and shows the death screen.
            if (isLeader && isLocalPlayer)
            {
                Debug.Log("you die");
                SuperNetwokManager.instance.invokeDiconnect();
                SuperNetwokManager.instance.youdie.SetActive(true);

            }
        }
    }
}
