// The host's scenes: builds the five scenes the scripts load, as a Unity project would hold them, with
// placeholder sprites and clips named after what they stand for.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Each builder runs on the frame after Application.LoadLevel asks for its number, once every
	/// root object not kept across loads has been removed.
	/// </summary>
	public static void Register ()
	{
		Engine.scenes [0] = MainMenu;
		Engine.scenes [1] = () => Make ("Loading", null).AddComponent<Loading> ();
		Engine.scenes [2] = Flying;
		Engine.scenes [3] = Completed;
		Engine.scenes [4] = Failed;
	}

	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		GameObject made = new GameObject (name);
		// A null parent makes a root object; only roots are removed on a load, and they take their
		// children with them.
		made.transform.parent = parent == null ? null : parent.transform;
		made.SetActive (active);
		return made;
	}

	// An object that takes part in contacts.
	static GameObject Solid (string name, GameObject parent, bool active = true)
	{
		GameObject made = Make (name, parent, active);
		made.AddComponent<Collider> ();
		return made;
	}

	static Text Label (string name, GameObject parent, string text)
	{
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	// A panel, popup or button, with its background image.
	static Image Panel (string name, GameObject parent, bool active = true)
	{
		Image image = Make (name, parent, active).AddComponent<Image> ();
		// The sprite takes the object's name, so the host's show command prints lines such as
		// PopUp: PopUp.
		image.sprite = new Sprite { name = name };
		return image;
	}

	static Sprite[] Sprites (params string[] names)
	{
		Sprite[] sprites = new Sprite [names.Length];
		for (int i = 0; i < names.Length; i++) {
			sprites [i] = new Sprite { name = names [i] };
		}
		return sprites;
	}

	/// <summary>
	/// Names run upwards from first: LevelSprites (3) gives level_1 to level_3, and LevelSprites
	/// (16, 0) gives level_0 to level_15.
	/// </summary>
	static Sprite[] LevelSprites (int count, int first = 1)
	{
		string[] names = new string [count];
		for (int i = 0; i < count; i++) {
			names [i] = "level_" + (i + first);
		}
		return Sprites (names);
	}

	static AudioSource Sound (GameObject owner, string clip, bool enabled)
	{
		AudioSource source = owner.AddComponent<AudioSource> ();
		source.clip = new AudioClip { name = clip };
		// Setting true on a source that is already enabled does not start it, and false stops it;
		// so a false source starts only when later enabled, and an enabled one on an inactive
		// object starts when that object is activated.
		source.enabled = enabled;
		return source;
	}

	static void MainMenu ()
	{
		// The managers hang under one root; DontDestroyOnLoad marks the root as kept, so keeping
		// it would carry all of them across loads.
		GameObject global = Make ("GlobalGameObject", null);
		global.AddComponent<GlobalGameObject> ();
		GameObject sound = Make ("SoundManager", global);
		// SoundManager plays the AudioSource on its own object, so the click source must sit on
		// this same object.
		Sound (sound, "click", true);
		sound.AddComponent<SoundManager> ();
		Make ("CrossPromotion", global).AddComponent<CrossPromotion> ();
		Make ("AdsInAppManager", global).AddComponent<AdsInappManager> ();

		GameObject music = Make ("MusicManager", null);
		music.AddComponent<AudioSource> ();
		// This source gets no clip here, and Play leaves a source without a clip not playing.
		music.AddComponent<MusicManager> ().songs = new [] { new AudioClip { name = "song_1" }, new AudioClip { name = "song_2" } };

		PopUpManager popUps = Make ("PopupManager", null).AddComponent<PopUpManager> ();
		// The popup starts inactive, and its heading and message labels are its children, so they
		// count as live only once DisplayPopUp activates it.
		popUps.popUp = Panel ("PopUp", popUps.gameObject, false).gameObject;
		popUps.popUpHeadingText = Label ("PopUpHeading", popUps.popUp, "");
		popUps.popUpMessageText = Label ("PopUpMessage", popUps.popUp, "");
		popUps.applicationQuitPopUp = Panel ("QuitPopUp", popUps.gameObject, false).gameObject;

		MainMenuUIManager menu = Make ("MainMenuUI", null).AddComponent<MainMenuUIManager> ();
		menu.mainMenu = Panel ("MainMenuPanel", menu.gameObject).gameObject;
		menu.selectLevel = Panel ("LevelSelectPanel", menu.gameObject, false).gameObject;
		menu.levelSprites = LevelSprites (10);
		menu.levelImage = Make ("LevelImage", menu.selectLevel).AddComponent<Image> ();
		menu.levelImage.sprite = menu.levelSprites [0];
		menu.levelNumber = Label ("LevelNumber", menu.selectLevel, "L E V E L : 1");
		menu.lockStatus = Label ("LockStatus", menu.selectLevel, "");
		menu.levelPreviousArrow = Panel ("PreviousArrow", menu.selectLevel).gameObject;
		menu.levelNextArrow = Panel ("NextArrow", menu.selectLevel).gameObject;
	}

	static void Flying ()
	{
		GameObject scripts = Make ("ScriptManager", null);
		Sound (scripts, "explosion", false);
		GameLogic logic = scripts.AddComponent<GameLogic> ();
		MainGameUIManager ui = scripts.AddComponent<MainGameUIManager> ();

		GameObject plane = Solid ("passenger_airliner_a320", null);
		plane.AddComponent<Rigidbody> ();
		Sound (plane, "engine_start", false);
		Make ("Plane", plane);
		Make ("Arrow", plane).AddComponent<LookAtTargetController> ();
		// Inactive, with an enabled source: activating EngineSound is what starts the engine clip.
		GameObject engineSound = Make ("EngineSound", plane, false);
		Sound (engineSound, "engine", true);
		GameObject sensor = Solid ("TakeOffSensor", plane);
		sensor.AddComponent<TakenOffBoolLogic> ();
		Solid ("Wheel", plane).AddComponent<WheelLogic> ().takenOffBool = sensor;

		FlightSystem flight = plane.AddComponent<FlightSystem> ();
		flight.airplane = plane;
		flight.engineSound = engineSound;
		flight.airplaneMaxSpeed = 100f;
		flight.airplaneBrakeForce = 0.1f;
		flight.runwayName = "Runway";
		// One Slider is shared by the flight system and the UI; as the scene's only Slider, it is
		// the one the host's throttle command sets.
		flight.throttle = ui.throttle = Make ("Throttle", null).AddComponent<Slider> ();
		flight.airspeedText = Label ("AirspeedText", null, "");
		flight.altitudeText = Label ("AltitudeText", null, "");

		logic.airplane = plane;
		logic.explosionPrefab = Make ("Explosion", null);
		logic.levelsContainer = Make ("Levels", null);
		// Fifteen levels, each turned 20 degrees further than the last: level 1 has heading 0 and
		// level 15 has heading 280.
		logic.planeYAngle = new float [15];
		for (int level = 1; level <= 15; level++) {
			logic.planeYAngle [level - 1] = (level - 1) * 20f;
			Level (logic.levelsContainer, level, logic.planeYAngle [level - 1]);
		}

		ui.brakeSprites = Sprites ("brake_pressed", "brake");
		ui.landingGearSprite = Sprites ("gear_up", "gear_down");
		ui.engineButton = Panel ("EngineButton", null);
		ui.tutorialImage = Panel ("TutorialImage", null);
		ui.joystickCanvas = Make ("JoystickCanvas", null, false).AddComponent<Canvas> ();
		ui.brakeImage = Panel ("BrakeButton", null, false);
		ui.brakeImage.sprite = ui.brakeSprites [1];
		ui.landingGearImage = Panel ("GearButton", null, false);
		ui.landingGearImage.sprite = ui.landingGearSprite [1];
		ui.gameCanvasObjects = new [] { Panel ("LeftButton", null, false).gameObject, Panel ("RightButton", null, false).gameObject, ui.brakeImage.gameObject, ui.landingGearImage.gameObject };
		ui.pauseCanvas = Panel ("PausePanel", null, false).gameObject;
	}

	// A level at 200 m (altitude about 0) with its checkpoints ahead along its heading, climbing.
	static void Level (GameObject levels, int number, float heading)
	{
		GameObject level = Make ("Level_" + number, levels, false);
		Vector3 start = new Vector3 (0f, 200f, 0f);
		Solid ("SpawnPoint", level).transform.position = start;
		Solid ("Runway", level).tag = "Runway";
		Solid ("Terrain", level);
		Solid ("CrashTrigger", level);
		GameObject checkpoints = Make ("Checkpoints", level);
		string[] names = { "Checkpoint_1", "Checkpoint_2", "FinalCheckpoint" };
		for (int i = 0; i < names.Length; i++) {
			// Only Checkpoint_1 starts active; the other two stay out of Live and GameObject.Find
			// until activated.
			GameObject point = Solid (names [i], checkpoints, i == 0);
			// The offset (0, 50(i+1), 1000(i+1)) is turned about Y by the heading: with heading 20
			// and i = 0 the point lies near (342, 250, 940); with heading 0 and i = 2 it is at (0,
			// 350, 3000).
			point.transform.position = start + Quaternion.Euler (new Vector3 (0f, heading, 0f)) * new Vector3 (0f, 50f * (i + 1), 1000f * (i + 1));
			CheckpointManager manager = point.AddComponent<CheckpointManager> ();
			manager.isNormalCheckpoint = i < 2;
			manager.isFinalCheckpoint = i == 2;
		}
	}

	static void Completed ()
	{
		LevelCompleted screen = Make ("LevelCompleted", null).AddComponent<LevelCompleted> ();
		screen.rewardText = Label ("LevelText", null, "");
		screen.levelImage = Make ("LevelImage", null).AddComponent<Image> ();
		// Counting from 0 puts sprite level_n at index n, whereas the failed screen's list has
		// level_1 at index 0.
		screen.levelSprites = LevelSprites (16, 0);
	}

	static void Failed ()
	{
		LevelFailed screen = Make ("LevelFailed", null).AddComponent<LevelFailed> ();
		screen.levelNumber = Label ("LevelText", null, "");
		screen.levelImage = Make ("LevelImage", null).AddComponent<Image> ();
		screen.levelSprites = LevelSprites (15);
	}
}
