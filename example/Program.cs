// The start: plays the engine's scene loading and the phone. It builds each scene's objects in code
// (blank placeholders for art), runs frames at 60 a second and feeds the game the player's commands,
// one a line on standard input.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main () {
		// Loads the menu before the first command is read, so commands act on a built scene.
		Register ();
		string line;
		// Stops when standard input ends or when Application.Quit clears isPlaying. In both cases
		// the save below keeps the preferences.
		while (Application.isPlaying && (line = Console.ReadLine ()) != null)
			Do (line);
		PlayerPrefs.Save ();
	}

	// Scene 1 is the menu, scenes 2 to 11 the levels; loads the menu and runs its first frame.
	public static void Register () {
		Application.scenes[1] = Menu;
		for (int i = 2; i <= 11; i++)
			Application.scenes[i] = Level;
		Application.LoadLevel (1);
		// LoadLevel only records the pending scene. The first frame builds that scene at its end,
		// and the second frame runs Start on the new behaviours, which Frame does before
		// FixedUpdate.
		Engine.Frame (1 / 60f);
		Engine.Frame (1 / 60f);
	}

	// Adds the behaviour and gives each of its public GameObject fields an object of the field's name.
	static T Wire<T> (GameObject owner) where T : MonoBehaviour, new() {
		T behaviour = owner.AddComponent<T> ();
		// DeclaredOnly skips fields inherited from base classes. Each new GameObject joins
		// Engine.objects under the field's name, so lookups by that name find it.
		foreach (FieldInfo field in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			if (field.FieldType == typeof (GameObject))
				field.SetValue (behaviour, new GameObject (field.Name));
		return behaviour;
	}

	static GameObject At (string name, float x, float z) {
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, 0, z);
		return o;
	}

	static Collider Zone (string name, float x, float z) {
		Collider zone = At (name, x, z).AddComponent<Collider> ();
		zone.isTrigger = true;
		// Trigger boxes overlap when each axis gap is under half the summed sizes. Against the
		// car's 2 by 1.5 by 4 box, a zone at z = 30 reports the car for 24 < z < 36 while |x| < 5.
		zone.size = new Vector3 (8, 4, 8);
		return zone;
	}

	static void Menu () {
		menuController menu = Wire<menuController> (new GameObject ("menu"));
		foreach (GameObject button in new[] { menu.steeringBtn, menu.buttonsBtn, menu.tiltBtn })
			button.AddComponent<Image> ();
	}

	// The car starts at the origin facing +z; the zones lie on the road ahead, the restricted one beside it.
	static void Level () {
		myPlayController play = Wire<myPlayController> (new GameObject ("playController"));
		play.steeringControls.AddComponent<EVP.SteeringWheel> ().wheelTexture = new Texture2D ();
		play.pauseDg.SetActive (false);
		play.timerText = new GameObject ("timerText").AddComponent<Text> ();
		play.levelTime = 120;

		GameObject player = new GameObject ("Player");
		// The Rigidbody makes the car a body for Engine.Triggers, which reports only trigger pairs
		// whose other collider has one. Nothing else built here gets one.
		player.AddComponent<Rigidbody> ();
		player.AddComponent<Collider> ().size = new Vector3 (2, 1.5f, 4);
		player.AddComponent<AudioSource> ();
		player.AddComponent<EVP.VehicleStandardInput> ();
		player.AddComponent<EVP.VehicleController> ();
		Wire<myCar> (player).fg = new GameObject ("fg").AddComponent<Image> ();

		// These are bare named objects with no behaviours. The tests check them only by name,
		// angle or absence.
		new GameObject ("fixedFemale");
		new GameObject ("Particle");
		new GameObject ("door");
		SWS.splineMove plane = At ("airPlane", 0, 250).AddComponent<SWS.splineMove> ();
		// A disabled behaviour gets no Update, so the plane waits at z = 250 until something
		// enables it. It then moves at 30 m/s through the two waypoints, climbing on the second.
		plane.enabled = false;
		plane.speed = 30;
		plane.waypoints = new[] { new Vector3 (0, 0, 400), new Vector3 (0, 100, 1000) };

		Zone ("Female1", 0, 30);
		// The pickup zone at z = 40 also carries animController, whose public GameObject fields
		// become fresh objects such as generalTaxi and animated_female.
		animController pickup = Wire<animController> (Zone ("pickupZone", 0, 40).gameObject);
		pickup.generalTaxi.SetActive (false);
		// animated_female stands beside the road at x = 6, with femaleTarget 4 m nearer the road
		// at x = 2. Its Animator and walker start disabled.
		pickup.animated_female.transform.position = new Vector3 (6, 0, 40);
		pickup.animated_female.AddComponent<Animator> ().enabled = false;
		myTest walk = pickup.animated_female.AddComponent<myTest> ();
		walk.enabled = false;
		walk.speed = 1;
		walk.target = At ("femaleTarget", 2, 40).transform;
		Zone ("secondTarget", 0, 100);
		Zone ("stop", 0, 200);
		// Stretched to 200 on z, this box reports the car for -2 < z < 202 once the car's x
		// exceeds 25, since 2·|30 − x| must be under 8 + 2.
		Zone ("restricted", 30, 100).size = new Vector3 (8, 4, 200);
	}

	public static void Do (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.Length == 0 ? "" : words[0]) {
			case "":
				break;
			case "click":
				MethodInfo button = null;
				// Takes the first behaviour, in scene and component order, whose type has a public
				// parameterless method of that name. The lambda stores the method in button as it
				// tests each type, so button belongs to owner whenever one is found.
				MonoBehaviour owner = Engine.objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).FirstOrDefault (b => (button = b.GetType ().GetMethod (words[1], Type.EmptyTypes)) != null);
				if (owner == null)
					Console.WriteLine ("no button " + words[1]);
				else
					button.Invoke (owner, null);
				break;
			// Any other key name falls through to default and is reported as unknown.
			case "key" when words[1] == "escape":
				Input.PressKey (KeyCode.Escape);
				break;
			case "touch":
				// For example, "touch 1 214 400 moved" sets finger 1 at (214, 400) with phase
				// Moved. The phase name is matched ignoring case, and a bad one throws
				// ArgumentException.
				Input.SetTouch (int.Parse (words[1]), new Vector2 (float.Parse (words[2]), float.Parse (words[3])), Enum.Parse<TouchPhase> (words[4], true));
				break;
			case "tilt":
				Input.acceleration = new Vector3 (float.Parse (words[1]), 0, 0);
				break;
			case "roll":
				// Adds roll around z. With no Player, the NullReferenceException is caught below
				// as an unknown command.
				Engine.objects.Find (o => o.name == "Player").transform.eulerAngles += new Vector3 (0, 0, float.Parse (words[1]));
				break;
			case "wait":
				// Rounds seconds to 60 Hz frames: "wait 0.05" runs 3 frames and "wait 0.0167" runs
				// 1. It stops early once the game quits.
				for (int i = (int)Math.Round (float.Parse (words[1]) * 60); i > 0 && Application.isPlaying; i--)
					Engine.Frame (1 / 60f);
				break;
			case "show":
				Show ();
				break;
			default:
				throw new FormatException ();
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException) {
			Console.WriteLine ("unknown command: " + line);
		} catch (TargetInvocationException e) {
			Console.Error.WriteLine (e.InnerException);
		}
	}

	// What the screen shows: the scene, its active objects and, in a level, the HUD and the car.
	static void Show () {
		Console.WriteLine ("scene " + Application.loadedLevel + ", volume " + AudioListener.volume);
		// Position is shown only away from the origin, since a vector's dot with itself is its
		// squared length.
		Console.WriteLine ("active: " + string.Join ("; ", Engine.objects.Where (o => o.activeSelf).Select (o => o.name
			+ (Vector3.Dot (o.transform.position, o.transform.position) > 0 ? " " + o.transform.position : "")
			+ (o.transform.eulerAngles.y != 0 ? " turned " + o.transform.eulerAngles.y : "")
			+ (o.GetComponent<Image> ()?.color == Color.green ? " green" : "")
			+ (o.GetComponent<Animator> ()?.GetBool ("set") == true ? " set" : ""))));
		// Only a level has a myPlayController, so in the menu the output stops after the active
		// list.
		myPlayController play = Engine.objects.Select (o => o.GetComponent<myPlayController> ()).FirstOrDefault (c => c != null);
		if (play == null)
			return;
		GameObject car = Engine.objects.Find (o => o.name == "Player");
		// Takes the first texture drawn this frame. atan2(m10, m00) recovers a rotation matrix's
		// angle, which is 0 when nothing was drawn.
		Matrix4x4 wheel = GUI.drawn.Count > 0 ? GUI.drawn[0].matrix : Matrix4x4.identity;
		Console.WriteLine ("timer {0}, steering {1:0.00}, speed {2:0.00}, car {3}, progress {4:0.00}, wheel {5:0.0}", play.timerText.text, EVP.VehicleStandardInput.steerInput,
			EVP.VehicleController.current_speed, car.transform.position, car.GetComponent<myCar> ().fg.fillAmount, Math.Atan2 (wheel.m10, wheel.m00) * 180 / Math.PI);
	}
}
