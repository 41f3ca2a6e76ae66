using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starts the game. On the server it keeps the map stocked with brains and bot hordes and adds each
/// player's leader; on the client it shows the game-over panel and disconnects when the leader dies.
/// </summary>
public class SuperNetwokManager : NetworkManager
{
    public static SuperNetwokManager instance;
    public static GameObject localLeader;
    /// <summary>
    /// Brains on the map. Eating one lowers it.
    /// </summary>
    public static int brains;
    public bool AutoStartServer;
    public string userId;
    /// <summary>
    /// Live zombies: every leader and follower goes in when spawned, the kill methods take them out.
    /// </summary>
    public List<GameObject> cachez = new List<GameObject>();
    public int bots;
    public GameObject youdie;
    public GameObject brainPrefab;
    public int maxBrains = 40;
    public int maxBots = 4;
    public int maxBotFollowers = 8;
    public float botLifetime = 60;
    public float mapSize = 30;
    int lastHorde;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (AutoStartServer)
        {
            StartServer();
        }
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
        StartCoroutine(stockMap());
    }

    IEnumerator stockMap()
    {
        while (NetworkServer.active)
        {
            while (brains < maxBrains)
            {
                NetworkServer.Spawn(Instantiate(brainPrefab, randomSpot(), Quaternion.identity));
                brains++;
            }
            while (bots < maxBots)
            {
                spawnBot();
            }
            yield return new WaitForSeconds(1);
        }
    }

    void spawnBot()
    {
        GameObject go = Instantiate(playerPrefab, randomSpot(), Quaternion.identity);
        zombieBehaviour bot = go.GetComponent<zombieBehaviour>();
        bot.isLeader = true;
        bot.isBOT = true;
        bot.hordeid = ++lastHorde;
        bot.selfDestructTimer = botLifetime;
        NetworkServer.Spawn(go);
        cachez.Add(go);
        bots++;
        // CallSpawn's cap for bot hordes still holds.
        for (int n = Random.Range(1, maxBotFollowers + 1); n > 0; n--)
        {
            bot.CallSpawn();
        }
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        GameObject go = Instantiate(playerPrefab, randomSpot(), Quaternion.identity);
        zombieBehaviour player = go.GetComponent<zombieBehaviour>();
        player.isLeader = true;
        player.hordeid = ++lastHorde;
        cachez.Add(go);
        NetworkServer.AddPlayerForConnection(conn, go, playerControllerId);
    }

    Vector3 randomSpot()
    {
        return new Vector3(Random.Range(-mapSize, mapSize), 0, Random.Range(-mapSize, mapSize));
    }

    /// <summary>
    /// Called as the local player's zombies spawn: the HUD reads the new leader and the game-over panel hides.
    /// </summary>
    public void localPlayerSpawned()
    {
        gameStatus.instance.resetMe();
        youdie.SetActive(false);
    }

    /// <summary>
    /// The dead player's followers leave cachez and are destroyed.
    /// </summary>
    public void DestroyPlayer(NetworkConnection conn)
    {
        foreach (GameObject go in cachez.ToArray())
        {
            if (go.GetComponent<NetworkIdentity>().connectionToClient == conn)
            {
                cachez.Remove(go);
                NetworkServer.Destroy(go);
            }
        }
    }

    /// <summary>
    /// The local client disconnects a moment later. The server goes on, so Play starts a new horde.
    /// </summary>
    public void invokeDiconnect()
    {
        Invoke("StopClient", 1);
    }
}
