/*
 * Chooses the startup login path from the "social" preference that a previous successful login
 * saved. The check runs once, 0.25 s after Start.
 */
using UnityEngine;
using System;

public class socialLoginChoice : MonoBehaviour {
    public GameObject login;
	void Start () {
        Invoke("check", .25f);
	}
    void check() {
        
        if (PlayerPrefs.HasKey("social"))
        {
            String social = PlayerPrefs.GetString("social");
            switch (social)
            {
                case "facebook":
                    fblogin();
                    break;
                case "google":
                    googlelogin();
                    break;
                // An unknown stored value starts no login and leaves the login panel as it is.
                default:
                    break;
            }
        }
        else {
            // With no saved choice the login panel is shown so the player can choose.
            login.SetActive(true);
        }
    }

    void fblogin() {
        fbManager.instance.CallFBLogin();
        login.SetActive(false);
    }
    void googlelogin() {
        GPGShook.instance.login(true);
        login.SetActive(false);
    }
    // Update is called once per frame
    void Update () {
	
	}
}
