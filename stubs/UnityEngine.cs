// A stand-in for the game engine (its old UnityEngine API), not the engine itself: only the members
// that the scripts in src/ call, as plain state and frames, with no renderer, physics or sound
// device. Engine, at the end, is the engine's own side that the example drives: scene builders and
// frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Only this conversion treats a destroyed object as missing. Unity also overloads == and
		/// != so a destroyed object equals null; here == compares plain references.
		/// </summary>
		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object o)
		{
			// Only a GameObject can be destroyed here, and passing a Component throws
			// InvalidCastException. Unity would remove just that component.
			Engine.doomed.Add ((GameObject)o);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var copy = Copy ((GameObject)original, null);
			copy.name = original.name + "(Clone)";
			// Here the copy is always made active and the rotation is ignored. Unity keeps the
			// original's active state and applies the rotation.
			copy.SetActive (true);
			copy.transform.position = position;
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent)
		{
			var copy = new GameObject (original.name) { tag = original.tag };
			copy.SetActive (original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			foreach (var component in original.components.Skip (1))
			{
				// Components are copied shallowly, so a field that points into the original's
				// hierarchy still points there. Unity remaps such references to the matching
				// objects in the clone.
				var clone = (Component)component.MemberwiseClone ();
				clone.gameObject = copy;
				if (clone is MonoBehaviour script)
				{
					script.awoken = script.started = false;
				}
				copy.components.Add (clone);
			}
			foreach (var child in original.transform.children)
			{
				Copy (child.gameObject, copy.transform);
			}
			return copy;
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().ToArray ();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		public string tag = "Untagged";

		public GameObject (string name)
		{
			this.name = name;
			components.Add (new Transform { gameObject = this });
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get; private set; } = true;

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			// Only a flag changes here. Unity also calls OnEnable or OnDisable on the object's
			// scripts.
			activeSelf = value;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public Component GetComponent (Type type)
		{
			return components.FirstOrDefault (type.IsInstanceOfType);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		// Calls the instance method of that name, public or not, on each script of the object.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var component in components.ToArray ())
			{
				received |= Engine.Call (component, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Console.WriteLine ("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag)
		{
			// Any string works as a tag here. Unity throws for a tag that is not defined in the
			// project.
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent (type);
		}

		public Component[] GetComponentsInChildren (Type type, bool includeInactive)
		{
			return transform.Descendants ().Where (t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany (t => t.gameObject.components.Where (type.IsInstanceOfType)).ToArray ();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;
		/// <summary>
		/// A plain field: moving a parent does not move its children here. In Unity, position is in
		/// world space and follows the parent.
		/// </summary>
		public Vector3 position;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children[index];
		}

		public Transform Find (string name)
		{
			// Matches a direct child's name only. Unity's Transform.Find also accepts a
			// slash-separated path.
			return children.FirstOrDefault (c => c.name == name);
		}

		public Transform FindChild (string name)
		{
			return Find (name);
		}

		public void Translate (float x, float y, float z)
		{
			Translate (new Vector3 (x, y, z));
		}

		public void Translate (Vector3 translation)
		{
			position = new Vector3 (position.x + translation.x, position.y + translation.y, position.z + translation.z);
		}

		internal IEnumerable<Transform> Descendants ()
		{
			return new[] { this }.Concat (children.SelectMany (c => c.Descendants ()));
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Step (new Engine.Routine { owner = this, steps = routine });
		}

		public void StartCoroutine (string methodName, object value)
		{
			var method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine ((IEnumerator)method.Invoke (this, new[] { value }));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public void Normalize ()
		{
			float length = (float)Math.Sqrt (x * x + y * y);
			this = length > 1e-5f ? this * (1 / length) : new Vector2 ();
		}

		public static Vector2 operator * (Vector2 v, float d)
		{
			return new Vector2 (v.x * d, v.y * d);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static readonly Quaternion identity = new Quaternion ();
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public class Collision2D
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
	}

	public class AudioClip : Object
	{
	}

	// The sound device's part: the state of playback, with nothing heard.
	public class AudioSource : Component
	{
		bool paused;
		public AudioClip clip;
		public float volume = 1;

		/// <summary>
		/// Playback never ends here: isPlaying stays true until Stop or Pause. Unity clears it when
		/// a non-looping clip finishes.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			paused = false;
		}

		public void Stop ()
		{
			isPlaying = paused = false;
		}

		public void Pause ()
		{
			paused |= isPlaying;
			isPlaying = false;
		}

		public void UnPause ()
		{
			isPlaying |= paused;
			paused = false;
		}
	}

	public class Sprite : Object
	{
	}

	public static class Resources
	{
		// Finds <path>.png in the Resources folder beside the program.
		public static T Load<T> (string path) where T : Object, new ()
		{
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName (path) } : null;
		}
	}

	// Kept as key=value lines in a file beside the program.
	public static class PlayerPrefs
	{
		static readonly string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");

		static IEnumerable<string> Lines ()
		{
			return File.Exists (file) ? File.ReadAllLines (file) : new string[0];
		}

		public static float GetFloat (string key)
		{
			var line = Lines ().FirstOrDefault (l => l.StartsWith (key + "="));
			return line == null ? 0 : float.Parse (line.Substring (key.Length + 1), CultureInfo.InvariantCulture);
		}

		public static void SetFloat (string key, float value)
		{
			// Each call rewrites the file at once. Unity keeps changes in memory until
			// PlayerPrefs.Save is called or the application quits.
			File.WriteAllLines (file, Lines ().Where (l => !l.StartsWith (key + "=")).Append (key + "=" + value.ToString (CultureInfo.InvariantCulture)).ToArray ());
		}
	}

	public static class Application
	{
		public static void LoadLevel (string name)
		{
			Engine.load = name;
		}

		public static AsyncOperation LoadLevelAsync (string name)
		{
			return Engine.async = new AsyncOperation { scene = name };
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}

		public static void Quit ()
		{
			Console.WriteLine ("Application.Quit");
			Engine.quit = true;
		}
	}

	// The engine's own side, for the example: scene builders by name, and frames.
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public double until;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<GameObject> doomed = new List<GameObject> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static string load;
		internal static AsyncOperation async;
		internal static bool quit;
		static double time;
		static int frame;

		public static void Scene (string name, Action build)
		{
			builders[name] = build;
		}

		// Runs one frame: the events, Awake and Start where due, Update, the coroutines, then the
		// destroys and a scene load. False when the application quit in it.
		public static bool Frame (float seconds, Action events = null)
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			frame++;
			if (events != null)
			{
				Try (events);
			}
			Init ();
			foreach (var script in Object.FindObjectsOfType<MonoBehaviour> ())
			{
				if (script.started && script && script.gameObject.activeInHierarchy)
				{
					Call (script, "Update");
				}
			}
			foreach (var routine in routines.ToArray ())
			{
				if (!routine.owner)
				{
					routines.Remove (routine);
				}
				else if (routine.frame < frame && (routine.steps.Current is AsyncOperation operation ? operation.isDone : time >= routine.until))
				{
					Step (routine);
				}
			}
			foreach (var o in doomed.ToArray ())
			{
				Remove (o);
			}
			doomed.Clear ();
			string scene = load ?? (async != null && async.allowSceneActivation ? async.scene : null);
			if (scene != null)
			{
				Load (scene);
			}
			bool going = !quit;
			quit = false;
			return going;
		}

		static void Load (string scene)
		{
			foreach (var o in objects.ToArray ())
			{
				Remove (o);
			}
			routines.Clear ();
			if (async != null)
			{
				async.isDone = true;
			}
			load = null;
			async = null;
			builders[scene] ();
			Console.WriteLine ("Loaded scene " + scene);
			Init ();
		}

		static void Init ()
		{
			foreach (var script in Object.FindObjectsOfType<MonoBehaviour> ().Where (s => !s.awoken))
			{
				script.awoken = true;
				Call (script, "Awake");
			}
			foreach (var script in Object.FindObjectsOfType<MonoBehaviour> ().Where (s => !s.started))
			{
				script.started = true;
				Call (script, "Start");
			}
		}

		static void Remove (GameObject o)
		{
			foreach (var t in o.transform.Descendants ().ToArray ())
			{
				objects.Remove (t.gameObject);
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach (c => c.destroyed = true);
			}
			o.transform.parent = null;
		}

		// Runs a routine up to its next yield.
		internal static void Step (Routine routine)
		{
			routines.Remove (routine);
			bool more = false;
			Try (() => more = routine.steps.MoveNext ());
			if (more)
			{
				routine.frame = frame;
				routine.until = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
				routines.Add (routine);
			}
		}

		internal static bool Call (object target, string method, object value = null)
		{
			var m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
			{
				return false;
			}
			Try (() => m.Invoke (target, m.GetParameters ().Length == 0 ? null : new[] { value }));
			return true;
		}

		// As the engine does, an exception in a script is logged and the frame goes on.
		static void Try (Action action)
		{
			try
			{
				action ();
			}
			catch (Exception e)
			{
				e = e is TargetInvocationException ? e.InnerException : e;
				Console.WriteLine (e.GetType ().Name + ": " + e.Message + " in " + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name);
			}
		}
	}
}
