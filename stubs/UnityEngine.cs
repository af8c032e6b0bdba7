// Stand-in for the Unity engine, which does not run here: only the members that this project calls,
// doing the engine's work for them, and the one frame loop (Engine) that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 64;
		internal static List<GameObject> scene = new List<GameObject> ();
		static List<(float due, IEnumerator routine)> coroutines = new List<(float, IEnumerator)> ();
		static List<Action> messages = new List<Action> ();

		// one frame: the clock, the messages queued before it, Update, the coroutines that are due, then the touch is lifted
		public static void Frame ()
		{
			// Unity's clock follows real time; here it advances exactly 1/64 s per frame, so
			// Wait(0.25f) runs about 16 frames.
			Time.realtimeSinceStartup += FrameTime;
			List<Action> due = messages;
			messages = new List<Action> ();
			foreach (Action message in due) {
				message ();
			}
			// Only each object's own flag is checked: unlike Unity, a child of an inactive parent
			// still gets Update.
			foreach (GameObject go in scene.Where (go => go.activeSelf).ToArray ()) {
				foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour> ()) {
					Invoke (behaviour, "Update");
				}
			}
			foreach (var coroutine in coroutines.Where (c => c.due <= Time.realtimeSinceStartup).ToList ()) {
				coroutines.Remove (coroutine);
				Step (coroutine.routine);
			}
			Input.touch = null;
		}

		public static void Wait (float seconds)
		{
			for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;) {
				Frame ();
			}
		}

		// a finger touches the screen at x, y on the next frame
		public static void Touch (float x, float y)
		{
			Input.touch = new Touch { phase = TouchPhase.Began, position = new Vector2 { x = x, y = y } };
		}

		// as Unity's UnitySendMessage: delivered on a later frame to the object's behaviours that have the method
		public static void SendMessage (string objectName, string method, string message)
		{
			messages.Add (() => {
				foreach (MonoBehaviour behaviour in GameObject.Find (objectName).GetComponents<MonoBehaviour> ()) {
					Invoke (behaviour, method, message);
				}
			});
		}

		internal static object Invoke (object target, string method, params object[] args)
		{
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return info == null ? null : info.Invoke (target, args);
		}

		internal static void Step (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add ((Time.realtimeSinceStartup + (wait == null ? 0 : wait.seconds), routine));
			}
		}
	}

	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate (Object original)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject (source.name + "(Clone)");
			// Skip(1) passes over the Transform; the copies are new components with default fields
			// and no children, whereas Unity copies field values and the child hierarchy.
			foreach (Component component in source.GetComponents<Component> ().Skip (1)) {
				clone.AddComponent (component.GetType ());
			}
			return clone;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.scene.SelectMany (go => go.GetComponents<Component> ()).FirstOrDefault (type.IsInstanceOfType);
		}

		// no scene is ever unloaded here
		public static void DontDestroyOnLoad (Object target)
		{
		}

		/// <summary>
		/// False only for null, whereas Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool (Object exists)
		{
			return exists != null;
		}
	}

	public class GameObject : Object
	{
		List<Component> components = new List<Component> ();
		internal bool activeSelf = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public Transform transform {
			get { return (Transform)components [0]; }
		}

		public static GameObject Find (string name)
		{
			// Inactive objects are found too, unlike Unity's Find, and the newest object with the
			// name wins.
			return Engine.scene.LastOrDefault (go => go.name == name);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		// Awake runs for objects in the scene, not for a loaded prefab
		internal Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			if (Engine.scene.Contains (this)) {
				Engine.Invoke (component, "Awake");
			}
			return component;
		}

		public T GetComponent<T> ()
		{
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		// the object and its children, leaving out inactive ones as Unity does
		public T[] GetComponentsInChildren<T> ()
		{
			if (!activeSelf) {
				return new T [0];
			}
			return GetComponents<T> ().Concat (transform.children.SelectMany (child => child.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();

		public void SetParent (Transform parent)
		{
			// The transform is not taken out of a former parent's list, as Unity does when
			// reparenting.
			parent.children.Add (this);
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine (string methodName, object value = null)
		{
			Engine.Step ((IEnumerator)Engine.Invoke (this, methodName, value == null ? null : new[] { value }));
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// src/Resources/<path>.*, copied beside the build: a .prefab lists its components' class names, one a line
		public static Object Load (string path)
		{
			string file = Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path)), Path.GetFileName (path) + ".*").FirstOrDefault ();
			if (file == null) {
				return null;
			}
			if (!file.EndsWith (".prefab")) {
				return new TextAsset { text = File.ReadAllText (file) };
			}
			GameObject prefab = new GameObject (Path.GetFileNameWithoutExtension (file));
			Engine.scene.Remove (prefab);
			foreach (string line in File.ReadAllLines (file).Where (l => l.Trim () != "")) {
				prefab.AddComponent (AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (line.Trim ())).First (t => t != null));
			}
			return prefab;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory only and lost when the process ends; Unity saves PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue)
		{
			return ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			ints [key] = value;
		}
	}

	public static class Time
	{
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Input
	{
		internal static Touch? touch;

		public static int touchCount {
			get { return touch.HasValue ? 1 : 0; }
		}

		public static Touch GetTouch (int index)
		{
			return touch.Value;
		}
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public struct Vector2
	{
		public float x, y;
	}

	public enum TouchPhase
	{
		Began
	}

	// OnGUI only compiles: nothing draws here
	public static class GUI
	{
		public static bool Button (Rect position, string text)
		{
			return false;
		}
	}

	public struct Rect
	{
		public Rect (float x, float y, float width, float height)
		{
		}
	}

	// the JNI bridge: finds the stand-in class by the Java name, and its member by name and argument count
	public class AndroidJavaObject : IDisposable
	{
		Type type;
		object instance;

		internal AndroidJavaObject (Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Invoke (methodName, null, args);
		}

		public T CallStatic<T> (string methodName, params object[] args)
		{
			return Wrap<T> (Invoke (methodName, null, args));
		}

		public T Call<T> (string methodName, params object[] args)
		{
			return Wrap<T> (Invoke (methodName, instance, args));
		}

		public T GetStatic<T> (string fieldName)
		{
			return Wrap<T> (type.GetField (fieldName).GetValue (null));
		}

		/// <summary>
		/// Does nothing here; Unity releases the Java reference.
		/// </summary>
		public void Dispose ()
		{
		}

		object Invoke (string methodName, object target, object[] args)
		{
			return type.GetMethods ().First (m => m.Name == methodName && m.GetParameters ().Length == args.Length).Invoke (target, args);
		}

		static T Wrap<T> (object value)
		{
			return typeof (T) == typeof (AndroidJavaObject) ? (T)(object)new AndroidJavaObject (value.GetType (), value) : (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (typeof (AndroidJavaClass).Assembly.GetType (className), null)
		{
		}
	}
}
