/*
 * Runs the level-failed screen: resumes music, shows the failed level's number and image from
 * levelSelected in PlayerPrefs, and requests ads. The buttons play a click sound and then load
 * scene 0, reload scene 1, or open more apps.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailed : MonoBehaviour {

	public Text levelNumber;
	private int level;

	public Image levelImage;
	public Sprite[] levelSprites;

	void Start () 
	{
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().resumeMusic ();

		level = PlayerPrefs.GetInt ("levelSelected");

		levelNumber.text = "L E V E L: " + level;

		// levelSprites is indexed by level minus one, so level 1 uses entry 0.
		levelImage.sprite = levelSprites [level - 1];

		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPInterstatial ();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	}

	public void mainMenuClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Application.LoadLevel (0);
	}

	public void moreAppsClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
	}

	public void replayClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Application.LoadLevel (1);
	}
}
