/*
 * Drives Facebook sign-in through the Facebook Unity SDK and hands the results to the rest of the
 * game. Start keeps one instance in the static slot and initializes the SDK. When the SDK reports
 * Unity being hidden or shown, CallFBLogin runs. A successful login starts two Graph requests,
 * whose callbacks write name, email and picture into getUserData's static fields. It also stores
 * "facebook" under the "social" preference, which socialLoginChoice reads on later launches to
 * pick the login path.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class fbManager : MonoBehaviour {
	public InputField uname;
	public static fbManager instance;
	public  GameObject invite;
    private int attemps;
	// Use this for initialization
	void Start () {
        // A second copy removes only this component, not its GameObject, and leaves the first
        // instance in place.
        if (fbManager.instance != null)
        {
            Destroy(this);
            return;
        }
        fbManager.instance = this;
        FB.Init(this.OnInitComplete, this.OnHideUnity);

    }
    
    // Update is called once per frame
    void Update () {
	
	}

    public void CallFBLogin()
    {
        if (FB.IsInitialized)
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, this.HandleResult);
        else {
            // Retries while the SDK is not initialized: calls 1 to 4 each schedule another try 2 s
            // later, and the fifth stops. The counter is never reset.
            attemps++;
            if(attemps < 5)
                Invoke("CallFBLogin", 2);
        }
    }

	public void CallFBLogout() 
	{
		FB.LogOut();
	}

    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            return;
        }
		// Both Graph requests are sent before the login check below, and their callbacks finish
		// later in any order.
		FB.API("/me?fields=first_name,email", HttpMethod.GET, this.HandleMeResult);
        FB.API("/me/picture", HttpMethod.GET, this.ProfilePhotoCallback);

        if(FB.IsLoggedIn){
            
            PlayerPrefs.SetString("social", "facebook");
            SuperNetwokManager.instance.userId = AccessToken.CurrentAccessToken.UserId;
            invite.SetActive(true);
        }
    }
	protected void HandleMeResult(IGraphResult result) {
		if (result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			return;
		}
		IDictionary<string, object> data = result.ResultDictionary;
		// first_name is read directly, while email is set only when the key is present.
		getUserData.userName = data["first_name"].ToString(); 
		if(uname != null)
			uname.text = getUserData.userName;
		if (data.ContainsKey("email")) {
			getUserData.email = data["email"].ToString();
		}
	}
    private void ProfilePhotoCallback(IGraphResult result)
    {
        if (String.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
			getUserData.profilePic = result.Texture;
        }
    }

    void OnInitComplete()
    {
        FB.ActivateApp();
    }

    void OnHideUnity(bool isGameShown)
    {
        CallFBLogin();
    }
	
	public void inviteFriends(){
        FB.AppRequest("Come play this great game!", null, null, null, null, null, null, delegate (IAppRequestResult result) {
            Debug.Log(result.RawResult);
        });
	}

}
