using UnityEngine;
using System.Collections;

public class serverChoose : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(loadServersList());
	}
	
	/// <summary>
	/// Picks the first row whose third column matches the transport. On WebGL that is "wss" for
	/// https or facebook sources and "ws" otherwise. Every other platform uses "socket". source is
	/// fixed to "https" here.
	/// The picked row's address and port go to SuperNetwokManager, so Play connects there.
	/// </summary>
	IEnumerator loadServersList(){
    	string url = "https://fbapps.example/zombio/servers.php";
		WWW www = new WWW (url);
        string source = "https";
		yield return www;
		
		if(www.error == null){
			string res = www.text;
			string[] rows = res.Split('|');
			foreach(string row in rows){
			    string[] cols = row.Split(',');
			    bool ok = false;
				if(UnityEngine.Application.platform == RuntimePlatform.WebGLPlayer){
					if(source=="https" || source=="facebook"){
						if(cols[2]=="wss") ok = true;
					} else {
						if(cols[2]=="ws") ok = true;
					}
				}  else if(Application.isMobilePlatform){
					if(cols[2]=="socket") ok = true;
				} else {
					if(cols[2]=="socket") ok = true;
				}
				if(ok){
					SuperNetwokManager.instance.networkAddress = cols[0];
					SuperNetwokManager.instance.networkPort = int.Parse(cols[1]);
					break;
				}
			}
			
		} else {
			Debug.LogError("WWW Error: "+ www.error);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
