// Stand-in for the Unity engine, which can't run here: Unity's own names for what the game's code calls,
// with the engine behaviour it relies on (frames, coroutines in game time, a load at the frame's end).
// Engine, PlayerPrefs.stored, Input.Press and the public Sprite constructor are not Unity's: they are the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {

		const double frameTime = 0.1;
		public static Action<string> onSceneLoad;
		static double gameTime;
		public static readonly string[] scenes = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "BuildSettings.txt"));
		internal static int pendingLevel = -1;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();

		// runs frames for this many seconds of real time; game time goes on by Time.timeScale
		public static void Run(double seconds){
			for (long frames = (long)Math.Round (seconds / frameTime); frames > 0; frames--) {
				gameTime += frameTime * Time.timeScale;
				call ("Update");
				// Coroutines are stepped here whatever the state of the object that started them,
				// unlike Unity, which stops a coroutine when its GameObject is deactivated.
				foreach (Coroutine c in coroutines.Where (c => gameTime >= c.resumeAt - 1e-6).ToList ()) {
					step (c);
				}
				Input.key = null;
				if (pendingLevel >= 0) {
					load ();
				}
			}
		}

		static void load(){
			Application.loadedLevel = pendingLevel;
			Application.loadedLevelName = scenes [pendingLevel];
			pendingLevel = -1;
			objects.Clear ();
			coroutines.Clear ();
			onSceneLoad (Application.loadedLevelName);
			call ("Awake");
			call ("Start");
		}

		static void call(string message){
			foreach (MonoBehaviour b in objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ()) {
				MethodInfo m = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// Awake is skipped here for a disabled component, unlike Unity, which calls Awake
				// on an active object's scripts whether they are enabled or not.
				if (b.enabled && m != null) {
					m.Invoke (b, null);
				}
			}
		}

		internal static void step(Coroutine c){
			coroutines.Remove (c);
			if (c.routine.MoveNext ()) {
				WaitForSeconds wait = c.routine.Current as WaitForSeconds;
				c.resumeAt = gameTime + (wait == null ? 0 : wait.seconds);
				coroutines.Add (c);
			}
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal double resumeAt;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float timeScale = 1f;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static KeyCode? key;
		public static bool GetKeyDown(KeyCode k){
			return key == k;
		}
		// the host presses a key: seen in the next frame only
		public static void Press(KeyCode k){
			key = k;
		}
	}

	public static class Application {
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		public static void LoadLevel(string name){
			LoadLevel (Array.IndexOf (Engine.scenes, name));
		}
		public static void LoadLevel(int index){
			Engine.pendingLevel = index;
		}
		public static void OpenURL(string url){
			Console.WriteLine ("open url: " + url);
		}
	}

	public static class Handheld {
		public static void Vibrate(){
			Console.WriteLine ("vibrate");
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only, so values last for the process, unlike Unity, which saves them
		/// between runs.
		/// </summary>
		public static readonly SortedDictionary<string, object> stored = new SortedDictionary<string, object> ();
		public static void SetInt(string key, int value){
			stored [key] = value;
		}
		public static void SetString(string key, string value){
			stored [key] = value;
		}
		public static int GetInt(string key, int defaultValue = 0){
			return stored.TryGetValue (key, out object v) && v is int i ? i : defaultValue;
		}
		public static string GetString(string key){
			return stored.TryGetValue (key, out object v) && v is string s ? s : "";
		}
		public static void DeleteKey(string key){
			stored.Remove (key);
		}
		public static void DeleteAll(){
			stored.Clear ();
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Sprite {
	}

	public class GameObject {
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		public void SetActive(bool value){
			activeSelf = value;
		}
		public T GetComponent<T>(){
			return components.OfType<T> ().FirstOrDefault ();
		}
		public T AddComponent<T>() where T : Component, new(){
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public static GameObject Find(string name){
			return Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public T GetComponent<T>(){
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position, eulerAngles;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();
		public int childCount { get { return children.Count; } }
		public Transform parent {
			get { return parentTransform; }
			// The old parent keeps this child in its list, unlike Unity, which moves the child to
			// the new parent.
			set { parentTransform = value; value.children.Add (this); }
		}
		public Transform GetChild(int index){
			return children [index];
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine){
			Coroutine c = new Coroutine { routine = routine };
			Engine.step (c);
			return c;
		}
		public static void print(object message){
			Console.Error.WriteLine (message);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {
		public void Play(){
			Console.WriteLine ("sound: " + gameObject.name + " plays");
		}
		public void Stop(){
			Console.WriteLine ("sound: " + gameObject.name + " stops");
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool(string name, bool value){
			bools [name] = value;
		}
		public bool GetBool(string name){
			return bools.TryGetValue (name, out bool v) && v;
		}
	}
}
