/*
 * Runs the level-complete screen: resumes music, shows the cleared level number, unlocks the next
 * level in PlayerPrefs, shows the next level's image, and requests ads. After Start, levelCleared
 * holds the next level number. nextMissionClicked stores that number as levelSelected before
 * loading scene 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleted : MonoBehaviour 
{
	public Text rewardText;

	private int levelCleared;

	public Image levelImage;

	public Sprite[] levelSprites;

	void Start () 
	{
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().resumeMusic ();

		levelCleared = PlayerPrefs.GetInt ("levelSelected");

		rewardText.text = "L E V E L: " + levelCleared;

		levelCleared++;

		PlayerPrefs.SetInt ("level" + levelCleared + "Locked", 0);
		PlayerPrefs.Save ();

		// levelCleared is already incremented here, so clearing level 3 shows levelSprites[3], the
		// fourth level's image.
		levelImage.sprite = levelSprites [levelCleared - 1];

		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPInterstatial ();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	}

	public void mainMenuClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Application.LoadLevel (0);
	}

	public void replayClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Application.LoadLevel (1);
	}

	public void moreAppsClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
	}

	public void nextMissionClicked()
	{
		// Caps the stored next level at 15.
		if (levelCleared > 15) 
		{
			levelCleared = 15;
		}

		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		PlayerPrefs.SetInt ("levelSelected", levelCleared);
		PlayerPrefs.Save ();

		Application.LoadLevel (1);
	}
}
