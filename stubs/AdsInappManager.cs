// Stand-in of the ad, in-app store and privacy page service: shows nothing, and logs one line saying
// what would be shown.
using UnityEngine;

public class AdsInappManager : MonoBehaviour {

	public void showInterstitialAd ()
	{
		Debug.Log ("ads: interstitial ad");
	}

	public void showMoreApps ()
	{
		Debug.Log ("ads: more apps page");
	}

	public void showRateUs ()
	{
		Debug.Log ("ads: rate us page");
	}

	public void ShowPrivacyPolicy ()
	{
		Debug.Log ("ads: privacy policy page");
	}
}
