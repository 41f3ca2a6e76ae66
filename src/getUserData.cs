/*
 * Keeps the player's profile in static fields that fbManager fills, plus stats loaded from a web
 * service. Start starts one coroutine for Facebook and one for the platform's Social user. Each
 * waits, checking every frame, until its login is done, then requests stats for that user id. Both
 * write the same fields, so the one that finishes last wins.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Globalization;

public class getUserData : MonoBehaviour {

	public static Texture2D profilePic;
	public static string userName="NO NAME";
	public static string email;
	
	public int brains;
	public int killed;
	public int hordemax;
	public int best_time;
	public int plays;
	public int level;
	public Text theLevel;

	// Use this for initialization
	void Start () {
 		// The volume preference is stored as an int, so it sets the listener volume to a whole
 		// number.
 		if(PlayerPrefs.HasKey("volume")) AudioListener.volume = PlayerPrefs.GetInt("volume");
		StartCoroutine(loadUserDataFB());
		StartCoroutine(loadUserDataGPG());
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator loadUserDataFB(){
		while(true){
			if(!FB.IsLoggedIn) yield return null;
			else break;
		}
		string uid = AccessToken.CurrentAccessToken.UserId;
		string url = "https://fbapps.example/zombio/users.php?id="+uid+"&val="+uid+"&conf=001010";
		WWW www = new WWW(url);
		yield return www;
		
		if(www.error == null){
			string res = www.text;
                if(string.IsNullOrEmpty(www.text)){
                    yield break;
                }
			// Rows are split on '|' and columns on ','. Only the first row is used because of the
			// break. The columns hold brains, killed, hordemax, best_time, plays and level, in
			// that order.
			string[] rows = res.Split('|');
			foreach(string row in rows){
				string[] cols = row.Split(','); 
				brains = int.Parse(cols[0]);
				killed = int.Parse(cols[1]);
				hordemax = int.Parse(cols[2]);
				best_time = int.Parse(cols[3]);
				plays = int.Parse(cols[4]);
				// Level is parsed as an invariant-culture float and floored, so "3.7" gives 3 and
				// "-0.5" gives -1, which the next check raises to 0.
				level = Mathf.FloorToInt(float.Parse(cols[5], CultureInfo.InvariantCulture));
				break;
			}
			if(level < 0) level = 0;
			theLevel.text = level.ToString();
		} else {
			Debug.LogError("WWW Error: "+ www.error);
		}
	}
	
		/// <summary>
		/// Same parsing as loadUserDataFB, but it waits for Social.localUser authentication and
		/// sends a different conf value.
		/// </summary>
		IEnumerator loadUserDataGPG(){
		while(true){
			if(!Social.localUser.authenticated) yield return null;
			else break;
		}
		
		string uid = Social.localUser.id;
		string url = "https://fbapps.example/zombio/users.php?id="+uid+"&val="+uid+"&conf=001110";
		WWW www = new WWW(url);
		yield return www;
		
		if(www.error == null){
			string res = www.text;
			if(string.IsNullOrEmpty(www.text)){
                    yield break;
                }
             string[] rows = res.Split('|');
			foreach(string row in rows){
				string[] cols = row.Split(','); 
				brains = int.Parse(cols[0]);
				killed = int.Parse(cols[1]);
				hordemax = int.Parse(cols[2]);
				best_time = int.Parse(cols[3]);
				plays = int.Parse(cols[4]);
				level = Mathf.FloorToInt(float.Parse(cols[5], CultureInfo.InvariantCulture));
				break;
			}
			if(level < 0) level = 0;
			theLevel.text = level.ToString();
		} else {
			Debug.LogError("WWW Error: "+ www.error);
		}
	}
}
