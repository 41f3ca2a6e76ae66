/*
 * Shows the local leader's kills, horde size and brains on UI texts every frame. Until
 * SuperNetwokManager.localLeader exists nothing updates. resetMe clears the cached
 * zombieBehaviour, so the next Update looks it up again.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameStatus : MonoBehaviour {
    public Text kills;
    public Text brains;
    public Text Horde;
    private float TTL = 0;
    public static bool mou;
    public static gameStatus instance;

    private zombieBehaviour localleader;
    private bool disableMouse = true;

    public bool DisableMouse
    {
        get { return disableMouse; }
        set { disableMouse = value; }
    }
   
	// Use this for initialization
	void Start () {
        instance = this;
        resetMe();
    }

    public void resetMe()
    {
        localleader = null;    
        TTL = 0;
    }
	// Update is called once per frame
	void Update () {

        if(SuperNetwokManager.localLeader == null)return;
        if (localleader == null)
        {
            localleader = SuperNetwokManager.localLeader.GetComponent<zombieBehaviour>();
        }

            TTL += Time.deltaTime;
        
        kills.text = "z kills: "+localleader.killed;
        // The shown size adds one to hordemembers, so 4 members display as "horde: 5".
        Horde.text = "horde: "+(localleader.hordemembers+1);
        brains.text = "brains: "+localleader.brains;
    }
}
