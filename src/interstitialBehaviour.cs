using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds;

public class interstitialBehaviour : MonoBehaviour {
	private InterstitialAd interstitial;
	private static bool isIAD;
	int counter = 0;
	// Use this for initialization
	void Start () {
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		isIAD = false;
		interstitial.OnAdFailedToLoad += (sender, args) =>
        {
            Debug.Log("failed to load with error " + args.Message);
        };
		// Loading again on close keeps an ad ready for the next show.
		interstitial.OnAdClosed += (sender, args) =>
        {
            // Load the next interstitial.
            interstitial.LoadAd(new AdRequest.Builder().Build());
        };
        // Load the interstitial with the request.
        interstitial.LoadAd(new AdRequest.Builder().Build());

    }
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// The first ad needs three calls. Resetting to -1 means each later ad needs four calls. If no
	/// ad is loaded, every further call tries again.
	/// </summary>
	public void showAD(){
		counter++;
		if(counter<3) return;
		if(interstitial!=null && interstitial.IsLoaded()){
			counter = -1;
			interstitial.Show();
		}
	}
	
	void OnDestroy()
	{
		if(interstitial!=null)interstitial.Destroy();
	}
}
