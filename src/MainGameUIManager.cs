/*
 * Handles the in-game buttons and pause menu, sitting beside GameLogic, whose airplane it reads in
 * Start. The left and right buttons set flags that Update turns into yaw of the airplane's root.
 * Turning happens only while the throttle is above 0.01 and the plane hasn't exploded. Pause sets
 * the time scale to 0. Resume, replay and main menu set it back to 1 before continuing, so loaded
 * scenes don't start frozen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameUIManager : MonoBehaviour {

	[HideInInspector]
	public float xValue;
	[HideInInspector]
	public float yValue;

	public Slider throttle;

	[HideInInspector]
	public float leftPressed;
	[HideInInspector]
	public float rightPressed;

	private bool moveLeft;
	private bool moveRight;

	public Image brakeImage;
	public Sprite[] brakeSprites;
	[HideInInspector]
	public bool brake;

	public Image engineButton;
	public Image tutorialImage;

	public Canvas joystickCanvas;

	public GameObject[] gameCanvasObjects;

	public GameObject pauseCanvas;

	public Image landingGearImage;
	public Sprite[] landingGearSprite;
	[HideInInspector]
	public bool landingGear;

	private GameObject plane;

	void Start()
	{
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().pauseMusic ();

		plane = GetComponent<GameLogic> ().airplane.gameObject;
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && !pauseCanvas.gameObject.activeInHierarchy) {
			pauseClicked ();
		}

		if (!(GetComponent<GameLogic> ().airplaneExploded)) {
			if (moveLeft && throttle.value > 0.01f) {
				// Rotates by a fixed 0.5 degrees per frame, so the turn rate follows the frame
				// rate.
				plane.transform.root.Rotate (0f, -0.5f, 0f);
			}

			if (moveRight && throttle.value > 0.01f) {
				plane.transform.root.Rotate (0f, 0.5f, 0f);
			}
		} 
		else {
			return;
		}
	}

	public void OnPointerDownLeftPressed()
	{
		moveLeft = true;
	}

	public void OnPointerUpLeftPressed()
	{
		moveLeft = false;
	}

	public void OnPointerDownRightPressed()
	{
		moveRight = true;
	}

	public void OnPointerUpRightPressed()
	{
		moveRight = false;
	}

	public void OnPointerDownBrakePressed()
	{
		// brakeSprites[0] is the pressed look and [1] the released one. The public brake flag is
		// set only by these two handlers.
		brakeImage.sprite = brakeSprites [0];
		brake = true;
	}

	public void OnPointerUpBrakePressed()
	{
		brakeImage.sprite = brakeSprites [1];
		brake = false;
	}

	public void EngineButtonPressed()
	{
		joystickCanvas.gameObject.SetActive (true);

		// Shows exactly the first four entries, so gameCanvasObjects needs at least four.
		for (int i = 0; i <= 3; i++) {
			gameCanvasObjects [i].gameObject.SetActive (true);
		}

		engineButton.gameObject.SetActive (false);

		plane.GetComponent<AudioSource> ().enabled = true;
		plane.GetComponent<FlightSystem> ().engineSound.SetActive (true);
	}

	public void GearTogglePessed()
	{
		// Both flags flip on every press. The icon follows this class's own flag, which is kept
		// separately from FlightSystem's.
		plane.GetComponent<FlightSystem> ().LandingGearButtonPressed ();

		if (!landingGear) {
			landingGear = true;
			landingGearImage.sprite = landingGearSprite [0];
		} 
		else if (landingGear) {
			landingGear = false;
			landingGearImage.sprite = landingGearSprite [1];
		}
	}

	public void TutorialImageClicked()
	{
		tutorialImage.gameObject.SetActive (false);
	}

	public void pauseClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		pauseCanvas.gameObject.SetActive (true);
		// Time scale 0 halts time-scaled movement. Update still runs, but Escape is ignored while
		// the pause canvas is active.
		Time.timeScale = 0f;

		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	}

	public void resumeClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		pauseCanvas.gameObject.SetActive (false);
		Time.timeScale = 1f;
	}

	public void replayClicked()
	{
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Time.timeScale = 1f;
		Application.LoadLevel (1);
	}

	public void mainMenuClicked()
	{
		// Restores the music that Start paused for the flight.
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().resumeMusic ();

		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();

		Time.timeScale = 1f;
		Application.LoadLevel (0);
	}
}
