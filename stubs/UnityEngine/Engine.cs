// Stand-in for the Unity engine's player loop, scene loading, input, physics triggers and saved
// preferences. The start calls Engine.Frame once a frame and feeds Input what the player does.
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		// The current scene's objects.
		public static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroys = new List<Object> ();
		internal static List<(MonoBehaviour behaviour, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)> ();
		// Scaled game time, in seconds.
		internal static double clock;
		static HashSet<(Collider trigger, Collider body)> touching = new HashSet<(Collider, Collider)> ();

		// Calls a message on a behaviour, private or public, as the engine does; a script's exception is printed.
		static void Send (MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = behaviour.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}

		// Start once on each behaviour that has not started; any other message only on those that have.
		static void Each (string message) {
			foreach (MonoBehaviour b in objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ()) {
				if (!b.gameObject.activeSelf || !b.enabled || b.started != (message != "Start"))
					continue;
				b.started = true;
				Send (b, message);
			}
		}

		public static void Frame (float seconds) {
			Input.BeginFrame ();
			Time.deltaTime = seconds * Time.timeScale;
			Each ("Start");
			if (Time.timeScale > 0) {
				Each ("FixedUpdate");
				Triggers ();
			}
			Each ("Start");
			Each ("Update");
			GUI.drawn.Clear ();
			GUI.matrix = Matrix4x4.identity;
			Each ("OnGUI");

			clock += Time.deltaTime;
			var due = invokes.Where (i => i.due <= clock).OrderBy (i => i.due).ToList ();
			invokes.RemoveAll (i => i.due <= clock);
			foreach (var i in due) {
				if (i.behaviour.gameObject.destroyed)
					continue;
				if (i.rate > 0)
					invokes.Add ((i.behaviour, i.method, i.due + i.rate, i.rate));
				Send (i.behaviour, i.method);
			}

			foreach (Object o in destroys) {
				o.destroyed = true;
				if (o is GameObject g)
					objects.Remove (g);
			}
			destroys.Clear ();

			if (Application.pendingLevel > 0) {
				objects.Clear ();
				invokes.Clear ();
				touching.Clear ();
				Application.loadedLevel = Application.pendingLevel;
				Application.pendingLevel = 0;
				Application.scenes[Application.loadedLevel] ();
			}
			Input.EndFrame ();
		}

		static bool Overlap (Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position;
			return Math.Abs (d.x) * 2 < a.size.x + b.size.x && Math.Abs (d.y) * 2 < a.size.y + b.size.y && Math.Abs (d.z) * 2 < a.size.z + b.size.z;
		}

		// Each fixed step: Enter on the first, Stay on each later one, Exit when they part. A pair whose
		// collider is turned off, or whose object goes, is dropped without a message.
		static void Triggers () {
			var live = objects.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<Collider> ()).Where (c => c.enabled).ToList ();
			var now = new HashSet<(Collider trigger, Collider body)> ();
			foreach (Collider a in live)
				foreach (Collider b in live)
					if (a.isTrigger && a.gameObject != b.gameObject && b.GetComponent<Rigidbody> () != null && Overlap (a, b))
						now.Add ((a, b));
			foreach (var pair in now)
				Tell (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching.Except (now))
				if (live.Contains (pair.trigger) && live.Contains (pair.body))
					Tell (pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell ((Collider trigger, Collider body) pair, string message) {
			foreach (MonoBehaviour b in pair.trigger.gameObject.GetComponents<MonoBehaviour> ())
				Send (b, message, pair.body);
			foreach (MonoBehaviour b in pair.body.gameObject.GetComponents<MonoBehaviour> ())
				Send (b, message, pair.trigger);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool isPlaying = true;
		// The start's builder for each scene index.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		internal static int pendingLevel;

		public static void LoadLevel (int index) {
			if (scenes.ContainsKey (index))
				pendingLevel = index;
			else
				Console.Error.WriteLine ("no scene " + index);
		}

		// Stands in for the browser.
		public static void OpenURL (string url) {
			Console.WriteLine ("open: " + url);
		}

		public static void Quit () {
			PlayerPrefs.Save ();
			isPlaying = false;
		}
	}

	public static class Input {
		static List<Touch> fingers = new List<Touch> ();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode> (), down = new HashSet<KeyCode> ();
		public static Vector3 acceleration;

		public static Touch[] touches { get { return fingers.ToArray (); } }

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}

		// For the start: what the player does between two frames.
		public static void PressKey (KeyCode key) {
			pressed.Add (key);
		}

		public static void SetTouch (int fingerId, Vector2 position, TouchPhase phase) {
			fingers.RemoveAll (t => t.fingerId == fingerId);
			fingers.Add (new Touch { fingerId = fingerId, position = position, phase = phase });
		}

		internal static void BeginFrame () {
			(down, pressed) = (pressed, down);
			pressed.Clear ();
		}

		// A finger stays down: Began or Moved is Stationary the next frame, Ended or Canceled is gone.
		internal static void EndFrame () {
			fingers.RemoveAll (t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			fingers = fingers.Select (t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToList ();
		}
	}

	// Kept in a text file, a line a key: "i KEY VALUE" or "s KEY VALUE".
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		public static string path { get { return file; } set { file = value; prefs = null; } }

		static Dictionary<string, object> Prefs { get {
			if (prefs == null) {
				prefs = new Dictionary<string, object> ();
				foreach (string[] line in File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split (' ', 3)) : [])
					prefs[line[1]] = line[0] == "i" ? int.Parse (line[2]) : line[2];
			}
			return prefs;
		} }

		public static int GetInt (string key, int defaultValue = 0) {
			return Prefs.TryGetValue (key, out object value) && value is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Prefs.TryGetValue (key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs[key] = value;
		}

		public static void SetString (string key, string value) {
			Prefs[key] = value;
		}

		public static void Save () {
			File.WriteAllLines (file, Prefs.Select (p => (p.Value is int ? "i " : "s ") + p.Key + " " + p.Value));
		}
	}
}
