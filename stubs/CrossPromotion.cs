// Stand-in of the cross-promotion service: shows nothing, and logs one line saying what would be shown.
using UnityEngine;

public class CrossPromotion : MonoBehaviour {

	public void showCPIcon ()
	{
		Debug.Log ("cross-promotion: icon shown");
	}

	public void hideCPIcon ()
	{
		Debug.Log ("cross-promotion: icon hidden");
	}

	public void showCPInterstatial ()
	{
		Debug.Log ("cross-promotion: interstitial");
	}
}
