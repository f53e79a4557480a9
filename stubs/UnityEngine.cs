// Stand-in for the Unity engine (namespace UnityEngine), not the engine itself: only the members that
// the game's scripts and the example call. Nothing is drawn: the components keep what a screen would
// show. There is no physics beyond Rigidbody2D.AddForce and no input of its own: the example runs the
// frames (Scene.Frame), builds the scenes (Scene.build) and sends the touches, clicks and collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Copies a GameObject with its components and children into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Copy(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Takes a GameObject and its children out of the scene and stops their coroutines.
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) return;
			foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
			Scene.objects.Remove(go);
			Scene.routines.RemoveAll(r => r.owner.gameObject == go);
		}
	}

	// A new GameObject is not in the scene until it is added to Scene.objects; one left out is a prefab.
	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public Transform transform { get { return (Transform)components[0]; } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }
		public GUITexture guiTexture { get { return (GUITexture)GetComponent(typeof(GUITexture)); } }
		public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
		public Rigidbody2D rigidbody2D { get { return (Rigidbody2D)GetComponent(typeof(Rigidbody2D)); } }

		public static GameObject Find(string name) { return Scene.objects.Find(o => o.name == name); }

		// Calls the method of that name on each of this object's scripts.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) ((MonoBehaviour)c).Send(methodName, value);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.tag = tag;
			copy.components.Clear();
			foreach (Component c in components)
			{
				Component clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			Scene.objects.Add(copy);
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public GUIText guiText { get { return gameObject.guiText; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the routine to its first yield; the frames resume it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Scene.routines.Add(c);
			c.Step();
			return c;
		}

		// Calls a message, public or private, and runs it as a coroutine when it returns IEnumerator.
		internal void Send(string message, object value)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			IEnumerator routine = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
			if (routine != null) StartCoroutine(routine);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double resumeAt;
		internal Coroutine waitFor;

		internal bool Due { get { return waitFor != null ? waitFor.done : Time.now >= resumeAt - 1e-6; } }

		internal void Step()
		{
			done = !routine.MoveNext();
			if (done) return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			waitFor = routine.Current as Coroutine;
			resumeAt = Time.now + (wait != null ? wait.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// The loaded scene and the engine's frame loop.
	public static class Scene
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		// Fills the scene of the given level name; set by the example, which holds the scenes.
		public static Action<string> build;

		public static void Frame()
		{
			Time.now += Time.deltaTime;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is MonoBehaviour) live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live)
				if (!b.started && objects.Contains(b.gameObject))
				{
					b.started = true;
					b.Send("Start", null);
				}
			Send(live, "Update");
			// Newest first, so a routine that ends lets the one waiting on it go on in the same frame.
			Coroutine[] due = routines.ToArray();
			for (int i = due.Length - 1; i >= 0; i--)
				if (routines.Contains(due[i]) && !due[i].done && due[i].Due) due[i].Step();
			routines.RemoveAll(r => r.done);
			Send(live, "LateUpdate");
			string level = Application.pending;
			if (level == null) return;
			Application.pending = null;
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			Application.loadedLevelName = level;
			build(level);
		}

		static void Send(List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour b in live)
				if (objects.Contains(b.gameObject)) b.Send(message, null);
		}
	}

	public static class Application
	{
		internal static string pending;
		public static string loadedLevelName;

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) { pending = name; }
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime = 1 / 60f;
		public static float time { get { return (float)now; } }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class TrailRenderer : Component
	{
		public string sortingLayerName = "Default";
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		// One 0.02 s physics step of a 1 kg body.
		public void AddForce(Vector2 force) { velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f); }
	}

	public class Collider2D : Component
	{
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began }

	public static class Screen
	{
		public static int width = 1080;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		// max is excluded.
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Mathf
	{
		public static float PingPong(float t, float length) { return length - Math.Abs(t % (2 * length) - length); }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 up { get { return new Vector2(0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector2(); } }
		public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	// Keeps its Euler angles: the game only turns about z.
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }

		public Vector3 eulerAngles
		{
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}

		static float Wrap(float angle) { return (angle % 360 + 360) % 360; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}
}
