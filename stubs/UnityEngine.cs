/*
 * Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement): only the members the
 * scripts in src/ call, and the few the host needs to build scenes and play frames. Engine.Frame
 * plays one frame as Unity's player loop does: Start once, Update, then the waiting coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3 (0, 0, 0), one = new Vector3 (1, 1, 1), up = new Vector3 (0, 1, 0);

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) { Vector3 d = a - b; return MathF.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	// A rotation is kept as its Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color white = new Color (1, 1, 1, 1), blue = new Color (0, 0, 1, 1);

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Floor (float f) { return MathF.Floor (f); }
		public static float Round (float f) { return MathF.Round (f); }

		// Gradient noise: each corner of the unit grid takes a gradient from a hash of its place.
		public static float PerlinNoise (float x, float y)
		{
			int X = (int)MathF.Floor (x), Y = (int)MathF.Floor (y);
			float fx = x - X, fy = y - Y, u = Fade (fx);
			float a = Lerp (Grad (X, Y, fx, fy), Grad (X + 1, Y, fx - 1, fy), u);
			float b = Lerp (Grad (X, Y + 1, fx, fy - 1), Grad (X + 1, Y + 1, fx - 1, fy - 1), u);
			return Math.Clamp (Lerp (a, b, Fade (fy)) * 0.7071f + 0.5f, 0f, 1f);
		}

		static float Fade (float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
		static float Lerp (float a, float b, float t) { return a + (b - a) * t; }

		static float Grad (int X, int Y, float dx, float dy)
		{
			uint h = (uint)(X * 73856093 ^ Y * 19349663);
			h = (h ^ (h >> 13)) * 0x5bd1e995;
			float angle = (h ^ (h >> 15)) % 1024 * MathF.PI / 512;
			return MathF.Cos (angle) * dx + MathF.Sin (angle) * dy;
		}
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Input
	{
		static readonly HashSet<string> down = new HashSet<string> (), up = new HashSet<string> ();

		public static bool GetButtonDown (string name) { return down.Contains (name); }
		public static bool GetButtonUp (string name) { return up.Contains (name); }

		// The host presses or releases a button; it counts for the next frame only.
		public static void Press (string name, bool pressed) { (pressed ? down : up).Add (name); }
		internal static void Clear () { down.Clear (); up.Clear (); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue) { return prefs.TryGetValue (key, out object v) ? (T)v : defaultValue; }
		public static float GetFloat (string key, float defaultValue) { return Get (key, defaultValue); }
		public static int GetInt (string key, int defaultValue) { return Get (key, defaultValue); }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetInt (string key, int value) { prefs[key] = value; }
	}

	public static class Application
	{
		public static bool quitRequested;
		public static void Quit () { quitRequested = true; }
	}

	public static class Debug
	{
		public static void LogWarning (object message) { Console.WriteLine (message); }
	}

	public class HideInInspector : Attribute { }
	public class Material { }

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class GameObject
	{
		public string name, tag = "Untagged";
		public readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		bool active = true;

		// A new object joins the loaded scene.
		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			SceneManager.objects.Add (this);
		}

		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
			Engine.routines.RemoveAll (r => !r.owner.gameObject.activeInHierarchy);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		// Calls the method on each MonoBehaviour here; an IEnumerator it returns runs as a coroutine.
		public void SendMessage (string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				if (b.Call (methodName, value) is IEnumerator routine)
					b.StartCoroutine (routine);
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	// Position is the world position and is not carried to children.
	public class Transform : Component
	{
		public Vector3 position, localScale = Vector3.one;
		public Transform parent;
		Vector3 euler;

		public Vector3 eulerAngles
		{
			get { return euler; }
			set { euler = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z)); }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler (euler); }
			set { eulerAngles = value.eulerAngles; }
		}

		public void Rotate (Vector3 angles) { eulerAngles = euler + angles; }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			return new Vector3 ((p.x - position.x) / localScale.x, (p.y - position.y) / localScale.y, (p.z - position.z) / localScale.z);
		}

		static float Wrap (float angle) { return angle - 360f * MathF.Floor (angle / 360f); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play () { isPlaying = true; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return SceneManager.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy).Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs at once up to the first yield, as Unity does.
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Resume (new Engine.Routine { owner = this, steps = routine });
		}

		// Unity finds Start, Update and messages by name, public or not.
		internal object Call (string method, params object[] args)
		{
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : args, null);
		}
	}

	// The player loop that the host runs.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wakeAt;
			public int frame;
		}

		internal static readonly List<Routine> routines = new List<Routine> ();
		static int frameCount;

		internal static void Resume (Routine r)
		{
			routines.Remove (r);
			if (r.steps.MoveNext () && r.owner.gameObject.activeInHierarchy)
			{
				WaitForSeconds wait = r.steps.Current as WaitForSeconds;
				r.wakeAt = Time.time + (wait == null ? 0 : wait.seconds);
				r.frame = frameCount;
				routines.Add (r);
			}
		}

		// Plays one frame of dt seconds; a scene asked for since the last frame is loaded first.
		public static void Frame (float dt)
		{
			if (SceneManager.pending >= 0)
				SceneManager.Load ();
			frameCount++;
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in SceneManager.objects.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ())
			{
				if (!b.started && Live (b))
				{
					b.started = true;
					b.Call ("Start");
				}
				if (Live (b))
					b.Call ("Update");
			}
			foreach (Routine r in routines.ToList ())
				if (routines.Contains (r) && r.frame < frameCount && r.wakeAt <= Time.time)
					Resume (r);
			Input.Clear ();
		}

		static bool Live (MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static readonly List<GameObject> objects = new List<GameObject> ();
		// The host's builder of each scene, by index.
		public static Action[] builders;
		internal static int pending = -1;

		// As in Unity, the scene changes after the frame that asks for it.
		public static void LoadScene (int sceneBuildIndex) { pending = sceneBuildIndex; }

		internal static void Load ()
		{
			objects.Clear ();
			Engine.routines.Clear ();
			int index = pending;
			pending = -1;
			builders[index] ();
		}
	}
}
