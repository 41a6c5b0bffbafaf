/*
 * Integration tests that drive the game through Host by command lines (taps, keys, frame steps,
 * throttle, stick and collider contacts) and then read scene objects, PlayerPrefs, Time.timeScale
 * and captured console output. Each test starts from a reset engine with a fresh prefs file, so
 * progress seeded on first launch is the starting state. Fly, PassCheckpoints and Screen are
 * shortcuts shared by the tests. Screen jumps straight to a scene with a chosen level, skipping
 * the menus. Tests that need several clean runs call Begin again inside a loop.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/DESIGN.md, driven through the host's scenes and commands from scene 0 with an
/// empty PlayerPrefs file; then the rules the jobs rest on.
/// </summary>
public class JobTests {

	/// <summary>
	/// Name of the plane's object; it is also the first argument of the enter, hit and leave
	/// commands.
	/// </summary>
	const string P = "passenger_airliner_a320";
	/// <summary>
	/// Receives everything written to the console, so ad and cross-promotion messages can be
	/// checked with Contains or EndsWith.
	/// </summary>
	StringWriter output;

	public JobTests ()
	{
		// xUnit builds a new instance for each test, so every test gets its own reset engine.
		Begin ();
	}

	void Begin ()
	{
		Engine.Reset ();
		// A new temporary file gives PlayerPrefs no saved keys, which is what makes the
		// first-launch seeding run.
		Engine.prefsPath = Path.GetTempFileName ();
		// Console output is redirected before Host.Start, so messages printed while the first
		// scene starts are captured too.
		System.Console.SetOut (output = new StringWriter ());
		Host.Start ();
	}

	static void Do (params string[] lines)
	{
		foreach (string line in lines) {
			Host.Do (line);
		}
	}

	static GameObject Find (string name) { return GameObject.Find (name); }
	static string TextOf (string name) { return Find (name).GetComponent<Text> ().text; }
	static string SpriteOf (string name) { return Find (name).GetComponent<Image> ().sprite.name; }
	static bool Playing (string name) { return Find (name).GetComponent<AudioSource> ().isPlaying; }
	static Transform Plane { get { return Find (P).transform; } }
	static FlightSystem Flight { get { return Find (P).GetComponent<FlightSystem> (); } }
	static bool Exploded { get { return Find ("ScriptManager").GetComponent<GameLogic> ().airplaneExploded; } }

	// Level 1 from the menu, into the flying scene.
	static void Fly ()
	{
		// OnlyAnOpenLevelStarts shows scene 1 after one frame and scene 2 after the next, so the
		// third frame lets the flying scene run one frame.
		Do ("tap PlayPressed", "tap SelectLevelNextButtonPressed", "frames 3");
	}

	static void PassCheckpoints ()
	{
		// A frame after each entry lets the game react before the next checkpoint is entered.
		Do ($"enter {P} Checkpoint_1", "frames 1", $"enter {P} Checkpoint_2", "frames 1");
	}

	static void Screen (int scene, int level)
	{
		// The level has to be set before the scene loads, so the loaded scene reads it.
		PlayerPrefs.SetInt ("levelSelected", level);
		Application.LoadLevel (scene);
		Engine.Frame ();
	}

	static void AssertFacing (Transform from, string target)
	{
		// Rotating the unit forward vector gives the way the object points.
		Vector3 way = Find (target).transform.position - from.position, ahead = from.rotation * Vector3.forward;
		// The dot product divided by the distance is the cosine of the angle between them; above
		// 0.999 means within about 2.6 degrees.
		Assert.True ((way.x * ahead.x + way.y * ahead.y + way.z * ahead.z) / way.magnitude > 0.999f);
	}

	[Fact]
	public void FirstLaunchSeedsProgressOnceAndKeepsTheGlobalObjects ()
	{
		Assert.Equal (0, PlayerPrefs.GetInt ("level1Locked"));
		for (int level = 2; level <= 10; level++) {
			Assert.Equal (1, PlayerPrefs.GetInt ("level" + level + "Locked"));
		}
		GameObject global = Find ("GlobalGameObject"), music = Find ("MusicManager");
		// Unlocking level 2 and then returning to the menu shows whether seeding runs a second
		// time: it must stay 0.
		PlayerPrefs.SetInt ("level2Locked", 0);
		Fly ();
		Do ("tap mainMenuClicked", "frames 1");
		Assert.Equal (0, PlayerPrefs.GetInt ("level2Locked"));
		// Single fails if coming back to scene 0 made a second GlobalGameObject or MusicManager.
		Assert.Same (global, Engine.Live.OfType<GlobalGameObject> ().Single ().gameObject);
		Assert.Same (music, Engine.Live.OfType<MusicManager> ().Single ().gameObject);
	}

	[Fact]
	public void MusicPlaysOnMenusPausesInFlightAndSteps ()
	{
		Assert.Equal ("song_1", Find ("MusicManager").GetComponent<AudioSource> ().clip.name);
		// Two taps go song_1, song_2 and back to song_1.
		Do ("tap changeMusic");
		Assert.Equal ("song_2", Find ("MusicManager").GetComponent<AudioSource> ().clip.name);
		Do ("tap changeMusic", "frames 1");
		Assert.Equal ("song_1", Find ("MusicManager").GetComponent<AudioSource> ().clip.name);
		Fly ();
		Assert.False (Playing ("MusicManager"));
		Do ("tap mainMenuClicked", "frames 1");
		Assert.True (Playing ("MusicManager"));
	}

	[Fact]
	public void MainMenuButtons ()
	{
		Assert.False (Playing ("SoundManager"));
		Do ("tap PlayPressed");
		Assert.True (Playing ("SoundManager"));
		Assert.Null (Find ("MainMenuPanel"));
		Assert.NotNull (Find ("LevelSelectPanel"));
		// The interstitial is printed right after the icon is hidden, in that order.
		Assert.Contains ("cross-promotion: icon hidden\nads: interstitial ad", output.ToString ());
		Do ("tap SelectLevelBackPressed", "tap MoreGamesPressed", "tap RateUsPressed", "tap PrivacyClick");
		Assert.NotNull (Find ("MainMenuPanel"));
		Assert.EndsWith ("icon shown\nads: more apps page\nads: rate us page\nads: privacy policy page\n", output.ToString ());
		Do ("key Escape", "frames 1");
		Assert.NotNull (Find ("QuitPopUp"));
	}

	[Fact]
	public void LevelSelectPagesTheTenLevels ()
	{
		Do ("tap PlayPressed", "frames 1");
		// Level 1 is the first page, so there is no previous arrow.
		Assert.Null (Find ("PreviousArrow"));
		Do ("tap SelectLevelNextArrowPressed", "frames 1");
		Assert.Equal ("level_2", SpriteOf ("LevelImage"));
		Assert.Equal ("L E V E L : 2", TextOf ("LevelNumber"));
		Assert.Equal ("LOCKED", TextOf ("LockStatus"));
		Assert.NotNull (Find ("PreviousArrow"));
		// Eight more taps from level 2 reach level 10, the last page, where the next arrow is
		// gone.
		for (int i = 0; i < 8; i++) {
			Do ("tap SelectLevelNextArrowPressed");
		}
		Do ("frames 1");
		Assert.Equal ("L E V E L : 10", TextOf ("LevelNumber"));
		Assert.Null (Find ("NextArrow"));
		Do ("tap SelectLevelPreviousArrowPressed", "frames 1");
		Assert.Equal ("level_9", SpriteOf ("LevelImage"));
		Assert.NotNull (Find ("NextArrow"));
	}

	[Fact]
	public void OnlyAnOpenLevelStarts ()
	{
		// Level 2 is still locked here, so starting it opens the Sorry popup, leaves the scene at
		// 0 and never writes levelSelected.
		Do ("tap PlayPressed", "tap SelectLevelNextArrowPressed", "tap SelectLevelNextButtonPressed", "frames 1");
		Assert.Equal ("Sorry", TextOf ("PopUpHeading"));
		Assert.Equal (0, Engine.scene);
		Assert.False (PlayerPrefs.HasKey ("levelSelected"));
		Do ("tap SelectLevelPreviousArrowPressed", "tap SelectLevelNextButtonPressed", "frames 1");
		Assert.Equal (1, PlayerPrefs.GetInt ("levelSelected"));
		Assert.Equal (1, Engine.scene);
		Do ("frames 1");
		Assert.Equal (2, Engine.scene);
	}

	[Fact]
	public void LevelSetUpPlacesThePlaneAndTheArrow ()
	{
		PlayerPrefs.SetInt ("level2Locked", 0);
		Do ("tap PlayPressed", "tap SelectLevelNextArrowPressed", "tap SelectLevelNextButtonPressed", "frames 4");
		Assert.NotNull (Find ("Level_2"));
		Assert.Null (Find ("Level_1"));
		// Level 2 puts the plane at height 200 with a yaw of 20 degrees, while the altitude
		// readout still shows 0.
		Assert.Equal (200f, Plane.position.y, 0.01f);
		Assert.Equal (20f, Plane.localEulerAngles.y, 0.01f);
		Assert.Equal ("ALTITUDE: 0", TextOf ("AltitudeText"));
		AssertFacing (Find ("Arrow").transform, "Checkpoint_1");
	}

	[Fact]
	public void CockpitButtons ()
	{
		Fly ();
		Do ("tap EngineButtonPressed", "tap TutorialImageClicked");
		foreach (string control in new [] { "JoystickCanvas", "LeftButton", "RightButton", "BrakeButton", "GearButton" }) {
			Assert.NotNull (Find (control));
		}
		Assert.Null (Find ("EngineButton"));
		Assert.Null (Find ("TutorialImage"));
		Assert.True (Playing (P) && Playing ("EngineSound"));
		Do ("tap OnPointerDownBrakePressed");
		Assert.Equal ("brake_pressed", SpriteOf ("BrakeButton"));
		Do ("tap OnPointerUpBrakePressed", "tap GearTogglePessed");
		Assert.Equal ("brake", SpriteOf ("BrakeButton"));
		Assert.Equal ("gear_up", SpriteOf ("GearButton"));
		Assert.False (Flight.landingGearBoolean);
		Do ("tap GearTogglePessed");
		Assert.Equal ("gear_down", SpriteOf ("GearButton"));
		Assert.True (Flight.landingGearBoolean);
	}

	[Fact]
	public void GroundTurningNeedsThrottle ()
	{
		Fly ();
		// With no throttle, holding left does not turn the plane at all.
		Do ("tap OnPointerDownLeftPressed", "frames 10");
		Assert.Equal (0f, Plane.localEulerAngles.y, 0.01f);
		Do ("throttle 0.5", "frames 10");
		// Ten frames at throttle 0.5 turn it 5 degrees left, from 0 to 355, that is half a degree
		// a frame; twenty frames of right then give 355 + 10 = 365, which wraps to 5.
		Assert.Equal (355f, Plane.localEulerAngles.y, 0.01f);
		Do ("tap OnPointerUpLeftPressed", "tap OnPointerDownRightPressed", "frames 20");
		Assert.Equal (5f, Plane.localEulerAngles.y, 0.01f);
	}

	[Fact]
	public void FlyingFollowsThrottleAndStick ()
	{
		Fly ();
		Do ("throttle 1", "frames 105");
		// 105 frames at full throttle reach 10.5, so speed rises by 0.1 a frame.
		Assert.Equal (10.5f, Flight.airplaneSpeed, 0.05f);
		Assert.Equal ("AIRSPEED: 40", TextOf ("AirspeedText"));
		Assert.True (Plane.position.z > 5f);
		Do ($"leave {P} Runway", "stick 0 -1", "frames 60");
		Assert.False (Flight.onGround);
		Assert.True (Find (P).GetComponent<Rigidbody> ().useGravity);
		// Substring(10) drops the ten characters of "ALTITUDE: " and keeps the number.
		Assert.True (int.Parse (TextOf ("AltitudeText").Substring (10)) > 0);
		// Euler angles wrap into 0 to 360, so pulling the nose up shows as an x angle between 300
		// and 355.
		Assert.InRange (Plane.localEulerAngles.x, 300f, 355f);
		Do ("stick 1 0", "frames 10");
		Assert.InRange (Plane.localEulerAngles.y, 350f, 354f);
		Assert.InRange (Plane.localEulerAngles.z, 1f, 10f);
		Do ("stick 0 0", "frames 900");
		// After release, pitch and roll settle back to level; the two comparisons cover both sides
		// of the wrap at 0.
		Assert.True (Plane.localEulerAngles.x < 0.1f || Plane.localEulerAngles.x > 359.9f);
		Assert.True (Plane.localEulerAngles.z < 0.1f || Plane.localEulerAngles.z > 359.9f);
	}

	[Fact]
	public void CheckpointsLeadToTheCompletedScreen ()
	{
		Fly ();
		Do ($"enter {P} Checkpoint_1", "frames 2");
		Assert.Null (Find ("Checkpoint_1"));
		AssertFacing (Find ("Arrow").transform, "Checkpoint_2");
		Do ($"enter {P} Checkpoint_2", "frames 1");
		Assert.NotNull (Find ("FinalCheckpoint"));
		// After the final checkpoint the scene is still 2 at 119 frames and is 3 by 124.
		Do ($"enter {P} FinalCheckpoint", "frames 119");
		Assert.Equal (2, Engine.scene);
		Do ("frames 5");
		Assert.Equal (3, Engine.scene);
	}

	[Fact]
	public void CrashesExplodeAndFail ()
	{
		// Four ways to crash: a touchdown that is followed by gear up and then terrain, leaving
		// the runway onto terrain, a crash trigger, and a wheel on terrain after the take-off
		// sensor has left it.
		string[][] crashes = {
			new [] { $"hit {P} Runway", $"leave {P} Runway", "tap GearTogglePessed", $"hit {P} Terrain" },
			new [] { $"leave {P} Runway", $"hit {P} Terrain" },
			new [] { $"enter {P} CrashTrigger" },
			new [] { "exit TakeOffSensor Terrain", "enter Wheel Terrain" },
		};
		foreach (string[] crash in crashes) {
			Begin ();
			Fly ();
			Do (crash);
			Do ("frames 1");
			Assert.NotNull (Find ("Explosion(Clone)"));
			Assert.Null (Find ("Plane"));
			Assert.Null (Find ("Arrow"));
			Assert.Null (Find (P).GetComponent<FlightSystem> ());
		}
		// Only the last crash run is still live here; 125 frames later the failed screen, scene 4,
		// is showing.
		Do ("frames 125");
		Assert.Equal (4, Engine.scene);
		Begin ();
		Fly ();
		// The same runway-to-terrain path as the first crash but with the gear left down does not
		// explode.
		Do ($"hit {P} Runway", $"leave {P} Runway", $"hit {P} Terrain", "frames 1");
		Assert.False (Exploded);
	}

	[Fact]
	public void WheelContactsLandOrCrash ()
	{
		Fly ();
		// A wheel on the runway after the take-off sensor has left the terrain counts as a
		// landing.
		Do ("enter Wheel Runway", "exit TakeOffSensor Terrain", "enter Wheel Runway");
		Assert.True (Find ("Wheel").GetComponent<WheelLogic> ().landed);
		Assert.False (Exploded);
		string[][] crashes = {
			new [] { "tap GearTogglePessed", "enter Wheel Runway" },
			new [] { "throttle 1", "frames 850", "exit TakeOffSensor Terrain", "enter Wheel Runway" },
			new [] { "exit TakeOffSensor Terrain", "tap GearTogglePessed", "enter Wheel Runway" },
		};
		foreach (string[] crash in crashes) {
			Begin ();
			Fly ();
			Do (crash);
			Assert.True (Exploded);
		}
		Begin ();
		Fly ();
		PassCheckpoints ();
		// Gear up on the final checkpoint, after both checkpoints, still lands; the same steps
		// onto the runway explode in the third crash case.
		Do ("exit TakeOffSensor Terrain", "tap GearTogglePessed", "enter Wheel FinalCheckpoint");
		Assert.True (Find ("Wheel").GetComponent<WheelLogic> ().landed);
		Assert.False (Exploded);
	}

	[Fact]
	public void PauseStopsTimeUntilResumed ()
	{
		Fly ();
		Do ("tap pauseClicked");
		Assert.Equal (0f, Time.timeScale);
		Assert.NotNull (Find ("PausePanel"));
		Assert.EndsWith ("ads: interstitial ad\n", output.ToString ());
		Do ("tap resumeClicked");
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (Find ("PausePanel"));
		// Escape opens the pause panel, and replay restarts scene 2 with time running again.
		Do ("key Escape", "frames 1", "tap replayClicked", "frames 2");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (2, Engine.scene);
		Do ("key Escape", "frames 1");
		Assert.Equal (0f, Time.timeScale);
		Do ("tap mainMenuClicked", "frames 1");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0, Engine.scene);
		Assert.True (Playing ("MusicManager"));
	}

	[Fact]
	public void LevelCompletedUnlocksTheNextLevel ()
	{
		Fly ();
		PassCheckpoints ();
		Do ($"enter {P} FinalCheckpoint", "frames 125");
		Assert.Equal (0, PlayerPrefs.GetInt ("level2Locked"));
		AssertResultScreen (3, 1);
		// AssertResultScreen ends on the main menu, so the completed screen is loaded again before
		// nextMissionClicked.
		Screen (3, 1);
		Do ("tap nextMissionClicked", "frames 2");
		Assert.NotNull (Find ("Level_2"));
	}

	[Fact]
	public void LevelFailedShowsTheLevel ()
	{
		Fly ();
		Do ($"enter {P} CrashTrigger", "frames 125");
		AssertResultScreen (4, 1);
	}

	// The level completed or failed screen of level 1, showing level N, and its buttons.
	void AssertResultScreen (int scene, int shown)
	{
		Assert.Equal ("L E V E L: " + shown, TextOf ("LevelText"));
		Assert.Equal ("level_" + shown, SpriteOf ("LevelImage"));
		Assert.True (Playing ("MusicManager"));
		// The result screen prints a cross-promotion interstitial followed by an ad interstitial.
		Assert.EndsWith ("cross-promotion: interstitial\nads: interstitial ad\n", output.ToString ());
		Do ("tap moreAppsClicked");
		Assert.EndsWith ("ads: more apps page\n", output.ToString ());
		Do ("tap replayClicked", "frames 2");
		Assert.NotNull (Find ("Level_1"));
		// Replay has left the result screen, so it is loaded again to test the main menu button.
		Screen (scene, 1);
		Do ("tap mainMenuClicked", "frames 1");
		Assert.Equal (0, Engine.scene);
	}

	[Fact]
	public void SpeedAndGravityFollowTheirBounds ()
	{
		Fly ();
		Do ("throttle 0.5", "frames 1100");
		// At throttle 0.5 speed settles at 50 and at 0.3 at 30, that is throttle times 100; going
		// down from 50 to 30 at 0.1 a frame takes 200 of the 300 frames.
		Assert.Equal (50f, Flight.airplaneSpeed, 0.1f);
		Assert.True (Find (P).GetComponent<Rigidbody> ().useGravity);
		Do ("throttle 0.3", "frames 300");
		Assert.Equal (30f, Flight.airplaneSpeed, 0.15f);
		Do ("throttle 1", "frames 500");
		// Full throttle for 500 frames switches gravity off.
		Assert.False (Find (P).GetComponent<Rigidbody> ().useGravity);
		Do ($"leave {P} Runway", "throttle 0.1", "frames 500");
		// In the air at throttle 0.1 the test expects 35, not 10, with gravity back on.
		Assert.Equal (35f, Flight.airplaneSpeed, 0.01f);
		Assert.True (Find (P).GetComponent<Rigidbody> ().useGravity);
		Do ("throttle 1", "frames 200");
		Assert.False (Find (P).GetComponent<Rigidbody> ().useGravity);
	}

	[Fact]
	public void NextMissionStopsAtTheLastLevel ()
	{
		Screen (3, 15);
		Assert.Equal ("level_15", SpriteOf ("LevelImage"));
		Assert.Equal (0, PlayerPrefs.GetInt ("level16Locked"));
		// At level 15 the next mission keeps 15 selected instead of moving on.
		Do ("tap nextMissionClicked");
		Assert.Equal (15, PlayerPrefs.GetInt ("levelSelected"));
	}
}
