/*
 * Counts launches in the "play" preference and shows the rate panel on the launches where the
 * stored count is 3, 12, 25 or 50, unless "rated" exists. On a first launch the count goes from 0
 * to 1.
 */
using UnityEngine;

public class marketingToolBox : MonoBehaviour {
	public string appname;
	public int counter;
	public GameObject rateme;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("play")){
			counter = PlayerPrefs.GetInt("play");
		}
		if(!PlayerPrefs.HasKey("rated")){
			if(counter == 3){
				askRateMe();
			}
			if(counter == 12){
				askRateMe();
			}
			if(counter == 25){
                    askRateMe();
			}
			if(counter == 50){
				askRateMe();
			}
        }
		increaseCounter();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void increaseCounter(){
		counter+=1;
		PlayerPrefs.SetInt("play",counter);
	}
	
	public void askRateMe(){
		rateme.SetActive(true);
	}
	public void RateMe(){
		// Saving "rated" stops any further prompts on later launches.
		Application.OpenURL("market://details?id="+appname);
		PlayerPrefs.SetInt("rated",1);
	}
}
