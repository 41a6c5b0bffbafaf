/*
 * Drives the main menu and the level picker. levelIndex pages through ten levels, and Update keeps
 * the arrows and lock label in step with it every frame. Lock state comes from the level<N>Locked
 * keys in PlayerPrefs, where 0 means unlocked and 1 means locked. Choosing an unlocked level
 * stores its number as levelSelected and loads scene 1; choosing a locked one shows a popup
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour {

	public GameObject mainMenu;
	public GameObject selectLevel;

	public Image levelImage;
	public Sprite[] levelSprites;

	/// <summary>
	/// Zero-based page index; level number is levelIndex + 1, and prefs keys use the 1-based
	/// number.
	/// </summary>
	private int levelIndex;

	public GameObject levelNextArrow;
	public GameObject levelPreviousArrow;

	public Text levelNumber;
	public Text lockStatus;

	void Start()
	{
		mainMenu.gameObject.SetActive (true);
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPIcon ();
	}

	void Update()
	{
		// Escape opens the quit popup only from the main menu, not from the level picker.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (mainMenu.activeInHierarchy) {
				GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().displayApplicationQuitPopup ();
			} 
		}

		// Update only clears the label; setting LOCKED is done by the arrow handlers.
		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 0) {
			lockStatus.text = string.Empty;
		}

		if (levelIndex == 0) {
			levelPreviousArrow.gameObject.SetActive (false);
			levelNextArrow.gameObject.SetActive (true);
		}

		// Middle pages show both arrows. The last page, index 9, hides Next so the index can't
		// pass 9 through the UI.
		if (levelIndex > 0 && levelIndex < 9) {
			levelPreviousArrow.gameObject.SetActive (true);
			levelNextArrow.gameObject.SetActive (true);
		}

		if (levelIndex == 9) {
			levelPreviousArrow.gameObject.SetActive (true);
			levelNextArrow.gameObject.SetActive (false);
		}
	}

	public void PlayPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		mainMenu.gameObject.SetActive (false);
		selectLevel.gameObject.SetActive (true);

		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().hideCPIcon ();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	}

	public void MoreGamesPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
	}

	public void AppOfTheDayPressed()
	{
	}

	public void RateUsPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showRateUs ();
	}

	public void SelectLevelNextArrowPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		// Arrow visibility in Update keeps levelIndex within 0 to 9, so levelSprites needs at
		// least ten entries.
		levelIndex++;
		levelImage.sprite = levelSprites [levelIndex];

		levelNumber.text = "L E V E L : " + (levelIndex + 1);

		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 1) {
			lockStatus.text = "LOCKED";
		} else {
			lockStatus.text = string.Empty;
		}
	}

	public void SelectLevelPreviousArrowPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		// The Previous arrow is hidden at index 0, which keeps this from going below zero through
		// the UI.
		levelIndex--;
		levelImage.sprite = levelSprites [levelIndex];

		levelNumber.text = "L E V E L : " + (levelIndex + 1);

		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 1) {
			lockStatus.text = "LOCKED";
		} else {
			lockStatus.text = string.Empty;
		}
	}

	public void SelectLevelBackPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		selectLevel.gameObject.SetActive (false);
		mainMenu.gameObject.SetActive (true);

		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPIcon ();
	}

	public void SelectLevelNextButtonPressed()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		// A missing key reads as 0 and counts as unlocked. A stored value other than 0 or 1
		// matches neither branch, so the press does nothing.
		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 0) {

			PlayerPrefs.SetInt ("levelSelected", levelIndex + 1);
			PlayerPrefs.Save ();

			Application.LoadLevel (1);
		} else if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 1) {
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().DisplayPopUp ();

			// The heading and message are filled in after DisplayPopUp, on the same PopUpManager
			// found by name.
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpHeadingText.text = "Sorry";
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpMessageText.text = "Unlock this level by playing the previous levels first";
		}
	}

	public void PrivacyClick()
	{
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().ShowPrivacyPolicy ();
	}


}
