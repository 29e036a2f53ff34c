/*
 * Runs the game through Program.Do with the start's text commands and asserts on scene objects,
 * the shared static inputs, saved preferences and captured console text. The constructor resets
 * the static state that earlier tests leave behind and loads the menu, so each test begins at the
 * menu. The helpers compose commands: Level chooses a control mode and opens level 1, DriveTo
 * races and then brakes to a stop, and Arrive plays a level through to its complete dialog. Times
 * are counted in 60 Hz frames, so waits are picked to land just before and just after each timed
 * event.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, then the rules they rest on. Each starts the game as the start does,
// with empty saved preferences, drives it with the start's commands and reads what it printed.
public class JobTests {
	/// <summary>
	/// Collects all console output since the constructor. Run returns the whole of it, so Contains
	/// checks and Split counts also see earlier commands' output.
	/// </summary>
	StringWriter output = new StringWriter ();

	public JobTests () {
		// Setting path drops the cached preferences, so the next read loads the file. The delete
		// leaves that file absent, which gives empty preferences.
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "taxi-tests-prefs.txt");
		File.Delete (PlayerPrefs.path);
		Console.SetOut (output);
		// Restored because Dialogs quits the game, while Pause, Timer and the level-complete tests
		// stop time.
		Application.isPlaying = true;
		Time.timeScale = 1;
		Program.Register ();
	}

	string Run (params string[] lines) {
		foreach (string line in lines)
			Program.Do (line);
		return output.ToString ();
	}

	static GameObject Find (string name) { return Engine.objects.Find (o => o.name == name); }
	static bool Shown (string name) { return GameObject.Find (name) != null; }
	static float Steering { get { return EVP.VehicleStandardInput.steerInput; } }
	static Vector3 Car { get { return Find ("Player").transform.position; } }

	void Level (string mode) {
		// "wait 0.1" is 6 frames, enough for the scene load at the end of one frame and Start on
		// the next.
		Run ("click " + mode + "Control", "click level1_Button", "wait 0.1");
	}

	// Races on until the car passes z, then brakes until it stops.
	void DriveTo (float z) {
		Run ("click raceBtnDown");
		// The 3000 and 600 caps stop a car that never arrives from looping forever. Each "wait
		// 0.0167" is one frame.
		for (int i = 0; i < 3000 && Car.z < z; i++)
			Run ("wait 0.0167");
		Run ("click raceBtnUp", "click brakeBtnDown");
		for (int i = 0; i < 600 && EVP.VehicleController.current_speed > 0; i++)
			Run ("wait 0.0167");
		Run ("click brakeBtnUp");
	}

	[Fact]
	public void Play () {
		Run ("click playButton");
		Assert.True (Shown ("settingDg"));
		Assert.False (Shown ("levelSelectionDg"));
		Run ("click buttonsControl", "click gotoMainPage", "click playButton");
		Assert.True (Shown ("levelSelectionDg"));
	}

	[Fact]
	public void Mode () {
		Run ("click tiltControl");
		Assert.Equal (Color.green, Find ("tiltBtn").GetComponent<Image> ().color);
		Assert.Equal ("tilt", PlayerPrefs.GetString ("mode"));
		Assert.Equal ("false", PlayerPrefs.GetString ("firstTimePlay"));
		Run ("click steeringControl");
		Assert.Equal (new[] { Color.green, Color.white, Color.white }, new[] { "steeringBtn", "buttonsBtn", "tiltBtn" }.Select (b => Find (b).GetComponent<Image> ().color));
	}

	[Fact]
	public void Sound () {
		Run ("click soundOnButton");
		Assert.Equal (0, AudioListener.volume);
		Assert.True (Shown ("soundOff") && !Shown ("soundOn"));
		AudioListener.volume = 1;
		// Read the saved file again, as a new run would.
		PlayerPrefs.path = PlayerPrefs.path;
		Program.Register ();
		Assert.True (Shown ("soundOff") && !Shown ("soundOn"));
		Assert.Equal (0, AudioListener.volume);
		Run ("click soundOffButton");
		Assert.True (Shown ("soundOn") && !Shown ("soundOff"));
		Assert.Equal (1, AudioListener.volume);
	}

	[Fact]
	public void Dialogs () {
		Run ("click helpButton");
		Assert.True (Shown ("helpDg"));
		Run ("key escape", "wait 0.05", "click settingButton");
		Assert.False (Shown ("helpDg"));
		Assert.True (Shown ("settingDg"));
		Run ("key escape", "wait 0.05");
		Assert.False (Shown ("settingDg") || Shown ("quitDg"));
		Run ("click yesButton");
		Assert.False (Application.isPlaying);
	}

	[Fact]
	public void ShareMore () {
		Assert.Contains ("share: TAXI GAME https://play.google.com/store/apps/developer?id=Example+Studio", Run ("click shareButton"));
		Assert.Contains ("open: https://play.google.com/store/apps/developer?id=Example+Studio", Run ("click moreButton"));
	}

	[Fact]
	public void MenuAds () {
		// Sets the menu's private static fAd, clears the output and reloads the menu, so the
		// checks below see only this load and what follows.
		typeof (menuController).GetField ("fAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, true);
		output.GetStringBuilder ().Clear ();
		Program.Register ();
		Assert.DoesNotContain ("ad: interstitial", Run ());
		Assert.Contains ("ad: banner at bottom", Run ());
		string said = Run ("click level1_Button", "wait 0.05", "click homeButton", "wait 0.05");
		// Split followed by Skip(1) leaves one piece per occurrence, so Single means exactly one
		// interstitial. Likewise, a Length of 3 below means two banners.
		Assert.Single (said.Split ("ad: interstitial").Skip (1));
		Assert.Equal (3, said.Split ("ad: banner at bottom").Length);
	}

	[Theory]
	[InlineData ("steering", true, false)]
	[InlineData ("buttons", false, true)]
	[InlineData ("tilt", false, false)]
	public void Controls (string mode, bool wheel, bool arrows) {
		Level (mode);
		Assert.Equal (wheel, Shown ("steeringControls"));
		Assert.Equal (arrows, Shown ("buttonControls"));
		Assert.Contains ("ad: hide banner", Run ());
	}

	[Fact]
	public void Timer () {
		Level ("buttons");
		Run ("wait 1");
		// After 60 frames of a 120 s level the timer reads 119, and 119 more seconds reach zero.
		Assert.Equal ("119", Find ("timerText").GetComponent<Text> ().text);
		Run ("wait 119");
		Assert.True (Shown ("gameOverDg"));
		Assert.Equal (0, Time.timeScale);
		// Back over the game-over dialog neither resumes the game nor shows the dialog's ad again.
		Run ("key escape", "wait 0.05");
		// Run() with no commands just returns all output so far, in which heyzap appears exactly
		// once.
		Assert.Single (Run ().Split ("ad: heyzap").Skip (1));
	}

	[Fact]
	public void Pause () {
		Level ("buttons");
		Assert.Contains ("ad: startapp", Run ("click pauseButton"));
		Assert.True (Shown ("pauseDg") && !Shown ("controllerDg"));
		Assert.Equal (0, Time.timeScale);
		Run ("click resumeButton");
		Assert.True (!Shown ("pauseDg") && Shown ("controllerDg"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void Nav () {
		Level ("buttons");
		// Waiting 1.5 s first means the timer's return to 120 shows that the restart took effect.
		Run ("wait 1.5", "click restartButton", "wait 0.05");
		Assert.Equal ("120", Find ("timerText").GetComponent<Text> ().text);
		Assert.Equal (2, Application.loadedLevel);
		Run ("click nextButtonMethod", "wait 0.05");
		Assert.Equal (3, Application.loadedLevel);
		Run ("click homeButton", "wait 0.05");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void Arrows () {
		Level ("buttons");
		Run ("click leftSteerBtnDown", "wait 0.5");
		// The arrow ramps steering at about 1 per second: 30 frames give about -0.5, and 90 frames
		// clamp it at -1. Releasing drops it straight to 0.
		Assert.InRange (Steering, -0.52f, -0.48f);
		Run ("wait 1");
		Assert.Equal (-1, Steering);
		Run ("click leftSteerBtnUp");
		Assert.Equal (0, Steering);
		Run ("click rightSteerDown", "wait 0.5");
		Assert.InRange (Steering, 0.48f, 0.52f);
	}

	[Fact]
	public void Drive () {
		Level ("buttons");
		Run ("click raceBtnDown", "wait 1", "click raceBtnUp");
		// Full throttle at the stub's 6 m/s² gives 6 m/s after 60 frames and about 3 m travelled.
		// Braking at 12 m/s² stops it within 0.5 s, and reverse reaches about -6 m/s.
		Assert.InRange (EVP.VehicleController.current_speed, 5.9f, 6.1f);
		Assert.True (Car.z > 2);
		Run ("click brakeBtnDown", "wait 1", "click brakeBtnUp");
		Assert.Equal (0, EVP.VehicleController.current_speed);
		Run ("click reverseBtnDown", "wait 1");
		Assert.True (EVP.VehicleController.current_speed < -5);
	}

	[Fact]
	public void Tilt () {
		Level ("tilt");
		Run ("tilt 0.5", "click raceBtnDown", "wait 2");
		Assert.Equal (0.5f, Steering);
		// Yaw grows at 0.5 × 4 × speed degrees per second, turning the forward vector toward +x.
		Assert.True (Car.x > 0.5f);
		Run ("tilt 0");
	}

	[Fact]
	public void Wheel () {
		Level ("steering");
		Run ("touch 1 214 400 began", "wait 0.05", "touch 1 414 196.4 moved", "wait 0.05");
		// Dragging from (214, 400) to (414, 196.4) gives steering of about 0.45 and a wheel drawn
		// turned 90 degrees. After release, steering falls to between 0.22 and 0.25 in 0.25 s and
		// reaches 0 by 0.5 s.
		Assert.InRange (Steering, 0.449f, 0.451f);
		Matrix4x4 drawn = GUI.drawn.Single ().matrix;
		Assert.InRange (Math.Atan2 (drawn.m10, drawn.m00) * 180 / Math.PI, 89.9, 90.1);
		Run ("touch 1 414 196.4 ended", "wait 0.25");
		Assert.InRange (Steering, 0.22f, 0.25f);
		Run ("wait 0.25");
		Assert.Equal (0, Steering);
	}

	[Fact]
	public void Flip () {
		Level ("buttons");
		// The game ends somewhere between 80 and 100 degrees of total roll.
		Run ("roll 80", "wait 0.05");
		Assert.False (Shown ("gameOverDg"));
		Run ("roll 20", "wait 0.05");
		Assert.True (Shown ("gameOverDg"));
	}

	[Fact]
	public void Restricted () {
		Level ("buttons");
		Run ("click rightSteerDown", "click raceBtnDown");
		// The car enters the restricted box once x exceeds 25. The game-over dialog then shows
		// between 0.45 and 0.55 s later.
		for (int i = 0; i < 600 && Car.x <= 25; i++)
			Run ("wait 0.0167");
		Run ("wait 0.45");
		Assert.False (Shown ("gameOverDg"));
		Run ("wait 0.1");
		Assert.True (Shown ("gameOverDg"));
	}

	[Fact]
	public void Targets () {
		Level ("buttons");
		Run ("click raceBtnDown", "wait 7");
		// Speed reaches the 20 m/s cap after 3.33 s and 33.3 m, then covers 73.3 m more, for about
		// 106.7 m in 7 s, past secondTarget at 100. Find returning null shows that secondTarget
		// was destroyed, not just hidden.
		Assert.True (Car.z > 104);
		Assert.Null (Find ("secondTarget"));
		Assert.Single (Run ().Split ("sound: Player").Skip (1));
	}

	[Fact]
	public void Pickup () {
		Level ("buttons");
		// Reaching 26.7 m at 6 m/s² takes about 2.98 s and gives about 17.9 m/s. Braking at 12
		// m/s² then adds about 13.4 m, so the car stops near z = 40, inside pickupZone.
		DriveTo (26.7f);
		Assert.True (Shown ("secondaryCamera") && Shown ("generalTaxi") && !Shown ("Player"));
		Assert.True (Find ("animated_female").GetComponent<Animator> ().enabled && Find ("animated_female").GetComponent<myTest> ().enabled);
		Run ("wait 0.05");
		Assert.Null (Find ("Particle"));
		Run ("wait 4.9");
		Assert.False (Shown ("Player") || Shown ("fixedFemale"));
		Run ("wait 0.1");
		Assert.True (Shown ("Player") && Shown ("fixedFemale") && !Shown ("secondaryCamera"));
		Assert.Null (Find ("passenger"));
		Assert.Null (Find ("generalTaxi"));
		// The zone's collider is switched off, so Triggers drops the pair without an exit message.
		// The zone object itself is gone 3 s later.
		Assert.False (Find ("pickupZone").GetComponent<Collider> ().enabled);
		Run ("wait 3");
		Assert.Null (Find ("pickupZone"));
	}

	[Fact]
	public void PickupZoneExitTurnsCameraOff () {
		Level ("buttons");
		Run ("click raceBtnDown");
		for (int i = 0; i < 600 && Car.z < 40; i++)
			Run ("wait 0.0167");
		// At about 20 m/s the car passes z = 46, outside the zone, within 0.5 s, so the exit must
		// switch the forced-on camera back off.
		Find ("secondaryCamera").SetActive (true);
		Run ("wait 0.5");
		Assert.False (Shown ("secondaryCamera"));
	}

	[Fact]
	public void Walk () {
		Level ("buttons");
		DriveTo (26.7f);
		Transform female = Find ("animated_female").transform, door = Find ("door").transform;
		Run ("wait 3.9");
		// The walker is still short of its target at x = 2 after 3.9 s. Within the next 3 frames
		// the door swings to 120 degrees, and 3 frames after that she stands at x = 2, facing 180
		// degrees, with set true.
		Assert.InRange (female.position.x, 2.05f, 2.15f);
		Assert.Equal (0, door.eulerAngles.y);
		Run ("wait 0.05");
		Assert.Equal (120, door.eulerAngles.y);
		Assert.False (female.GetComponent<Animator> ().GetBool ("set"));
		Run ("wait 0.05");
		Assert.True (female.GetComponent<Animator> ().GetBool ("set"));
		Assert.Equal (180, female.eulerAngles.y);
		Assert.Equal (2, female.position.x);
	}

	void Arrive () {
		// At the 20 m/s cap, braking at 12 m/s² takes about 16.7 m, stopping the car near the stop
		// zone at z = 200.
		DriveTo (183.3f);
		Run ("wait 2.5");
		Assert.InRange (Find ("fg").GetComponent<Image> ().fillAmount, 0.45f, 0.55f);
		Assert.True (Shown ("progressBar") && !Shown ("controllerDg"));
		float z = Car.z;
		Run ("click raceBtnDown", "wait 2.6", "click raceBtnUp");
		// An unchanged z shows the car no longer moves under throttle.
		Assert.Equal (z, Car.z);
		Assert.True (Shown ("airPortCam") && !Shown ("progressBar") && Find ("airPlane").transform.position.z > 250);
		Run ("wait 5.1");
		Assert.False (Shown ("levelCompleteDg"));
		Run ("wait 0.15");
		// The complete dialog appears between 5.1 and 5.25 s after the airport camera check.
		Assert.True (Shown ("levelCompleteDg"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void ArriveCompletesLevelNeverLoweringProgress () {
		Level ("buttons");
		Arrive ();
		Assert.Contains ("ad: heyzap", Run ());
		// Completing level 1 saves 2, while a higher saved value of 5 is kept after completing the
		// level again.
		Assert.Equal (2, PlayerPrefs.GetInt ("levelComplete"));
		PlayerPrefs.SetInt ("levelComplete", 5);
		Run ("click restartButton", "wait 0.05");
		Arrive ();
		Assert.Equal (5, PlayerPrefs.GetInt ("levelComplete"));
	}

	// Lock N hides once levelComplete is above N - 1, at each edge.
	[Fact]
	public void Levels () {
		for (int complete = 1; complete <= 10; complete++) {
			PlayerPrefs.SetInt ("levelComplete", complete);
			// Reloading the menu makes the locks reflect the newly saved value.
			Program.Register ();
			for (int n = 2; n <= 10; n++)
				Assert.Equal (complete <= n - 1, Shown ("lockButton" + n));
		}
		for (int n = 1; n <= 10; n++) {
			Run ("click level" + n + "_Button");
			Assert.True (Shown ("loadingImage"));
			Run ("wait 0.05");
			// Level n's button loads scene n + 1, since scene 1 is the menu.
			Assert.Equal (n + 1, Application.loadedLevel);
			Run ("click homeButton", "wait 0.05");
		}
	}

	[Fact]
	public void WheelSignClampAndDeadZone () {
		Level ("steering");
		Run ("touch 1 214 400 began", "wait 0.05", "touch 1 14 196.4 moved", "wait 0.05");
		Assert.InRange (Steering, -0.451f, -0.449f);
		// Moving back near the start point leaves steering at its previous value.
		Run ("touch 1 214 210 moved", "wait 0.05");
		Assert.InRange (Steering, -0.451f, -0.449f);
		foreach (string at in new[] { "414 196.4", "300 0", "100 0", "14 196.4", "214 400" })
			Run ("touch 1 " + at + " moved", "wait 0.05");
		// Dragging round the wheel drives steering to its clamp at 1.
		Assert.Equal (1, Steering);
		// After 1.1 s the released wheel is back at 0, and a new finger starting at (1000, 500)
		// does not turn it.
		Run ("touch 1 1000 500 ended", "wait 1.1", "touch 2 1000 500 began", "wait 0.05", "touch 2 1000 900 moved", "wait 0.05");
		Assert.Equal (0, Steering);
	}

	[Fact]
	public void BackTogglesPauseAndQuitDialog () {
		// In the menu, Escape opens and closes the quit dialog, and it closes help without opening
		// quit.
		Run ("key escape", "wait 0.05");
		Assert.True (Shown ("quitDg"));
		Run ("key escape", "wait 0.05");
		Assert.False (Shown ("quitDg"));
		Run ("click helpButton", "key escape", "wait 0.05");
		Assert.False (Shown ("helpDg") || Shown ("quitDg"));
		Level ("buttons");
		// In a level, Escape pauses and resumes, including after a pause opened by the button.
		Run ("key escape", "wait 0.05");
		Assert.True (Shown ("pauseDg") && Time.timeScale == 0);
		Run ("key escape", "wait 0.05");
		Assert.True (!Shown ("pauseDg") && Time.timeScale == 1);
		Run ("click pauseButton", "key escape", "wait 0.05");
		Assert.True (!Shown ("pauseDg") && Time.timeScale == 1);
	}
}
