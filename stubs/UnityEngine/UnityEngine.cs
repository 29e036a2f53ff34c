// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the members that the scripts, the other
// stand-ins and the start call. It renders nothing; its player loop is in Engine.cs.
namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) {
			if (obj != null)
				Engine.destroys.Add (obj);
		}
	}

	public class GameObject : Object {
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this, name = name };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject Find (string name) {
			return Engine.objects.Find (o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	// There are no parents, so local and world angles are the same; Euler angles apply in Unity's Z, X, Y order.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 eulerAngles;
		public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

		public Vector3 up { get {
			float x = eulerAngles.x * Mathf.Deg2Rad, y = eulerAngles.y * Mathf.Deg2Rad, z = eulerAngles.z * Mathf.Deg2Rad;
			return new Vector3 (-MathF.Sin (z) * MathF.Cos (y) + MathF.Cos (z) * MathF.Sin (x) * MathF.Sin (y), MathF.Cos (z) * MathF.Cos (x), MathF.Sin (z) * MathF.Sin (y) + MathF.Cos (z) * MathF.Sin (x) * MathF.Cos (y));
		} }

		public Vector3 forward { get {
			float x = eulerAngles.x * Mathf.Deg2Rad, y = eulerAngles.y * Mathf.Deg2Rad;
			return new Vector3 (MathF.Cos (x) * MathF.Sin (y), -MathF.Sin (x), MathF.Cos (x) * MathF.Cos (y));
		} }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add ((this, methodName, Engine.clock + time, repeatRate));
		}

		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	// A box around its object's position, of the given size.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Only two values here, whereas Unity's RigidbodyConstraints has per-axis freeze flags, with
	/// FreezeAll combining them.
	/// </summary>
	public enum RigidbodyConstraints { None, FreezeAll }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints the object's name instead of playing any audio, unlike Unity.
		/// </summary>
		public void Play () {
			Console.WriteLine ("sound: " + name);
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class Animator : Behaviour {
		/// <summary>
		/// Any parameter name is stored here, and an unknown one reads false. Unity knows only the
		/// parameters of the Animator's controller and warns on others.
		/// </summary>
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool (string name) {
			return bools.GetValueOrDefault (name);
		}
	}

	// Blank placeholders for art.
	public class Texture2D : Object { }
	public class Sprite : Object { }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static Vector2 up { get { return new Vector2 (0, 1); } }
		public float magnitude { get { return MathF.Sqrt (x * x + y * y); } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static float Distance (Vector2 a, Vector2 b) { return (a - b).magnitude; }

		// Unsigned, in degrees; 0 when either vector is zero.
		public static float Angle (Vector2 from, Vector2 to) {
			float lengths = from.magnitude * to.magnitude;
			return lengths == 0 ? 0 : MathF.Acos (Math.Clamp ((from.x * to.x + from.y * to.y) / lengths, -1, 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float distance = MathF.Sqrt (Dot (d, d));
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}

		public override string ToString () { return string.Format ("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2 (x + width / 2, y + height / 2); } }
		public bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Clamp01 (float value) { return Math.Clamp (value, 0, 1); }
		public static bool Approximately (float a, float b) { return Math.Abs (b - a) < Math.Max (1e-6f * Math.Max (Math.Abs (a), Math.Abs (b)), 1e-44f); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed here, whereas Unity reports the real display size.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	// A 2D affine transform of GUI space: the rows (m00 m01 m03) and (m10 m11 m13).
	public struct Matrix4x4 {
		public float m00, m01, m03, m10, m11, m13;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1 }; } }

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			return new Matrix4x4 { m00 = a.m00 * b.m00 + a.m01 * b.m10, m01 = a.m00 * b.m01 + a.m01 * b.m11, m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m03,
				m10 = a.m10 * b.m00 + a.m11 * b.m10, m11 = a.m10 * b.m01 + a.m11 * b.m11, m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m13 };
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		// What was drawn this frame, with the matrix it was drawn with, for the start to show.
		public static List<(Rect position, Texture2D image, Matrix4x4 matrix)> drawn = new List<(Rect, Texture2D, Matrix4x4)> ();

		/// <summary>
		/// Records the call instead of drawing anything, unlike Unity, which has no drawn list.
		/// </summary>
		public static void DrawTexture (Rect position, Texture2D image) {
			drawn.Add ((position, image, matrix));
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot (float angle, Vector2 pivot) {
			float c = MathF.Cos (angle * Mathf.Deg2Rad), s = MathF.Sin (angle * Mathf.Deg2Rad);
			GUI.matrix = new Matrix4x4 { m00 = c, m01 = -s, m03 = pivot.x - c * pivot.x + s * pivot.y, m10 = s, m11 = c, m13 = pivot.y - s * pivot.x - c * pivot.y } * GUI.matrix;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only Escape here, whereas Unity's KeyCode has a value for every key.
	/// </summary>
	public enum KeyCode { Escape }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}
}

namespace UnityEngine.UI {

	public class Image : Behaviour {
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
