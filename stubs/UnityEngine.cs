// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): the part of it that the
// game's scripts call, with no renderer, audio device or phone. The host (example/, tests) plays the
// engine's part through Engine: it registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine.UI {
}

namespace UnityEngine {

	/// <summary>
	/// The host's side of the engine: the loaded scene, the scene builders and the frames.
	/// </summary>
	public static class Engine {

		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<Action> scenes = new List<Action>();
		public static float time;
		/// Textures not yet destroyed, standing for the native memory they hold.
		public static readonly HashSet<Object> textures = new HashSet<Object>();

		/// <summary>
		/// Runs one frame of the given length: due Invokes, then Start and Update, then the coroutines
		/// waiting for the end of the frame.
		/// </summary>
		public static void RunFrame (float seconds) {
			time += seconds;
			foreach (MonoBehaviour behaviour in Behaviours()) behaviour.RunInvokes();
			foreach (MonoBehaviour behaviour in Behaviours()) behaviour.RunUpdate();
			foreach (MonoBehaviour behaviour in Behaviours()) behaviour.RunCoroutines();
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}
	}

	public class Object {

		public string name;

		public static void DontDestroyOnLoad (GameObject target) {
			target.kept = true;
		}

		public static void Destroy (GameObject obj) {
			if (obj.running) obj.SendMessage("OnDisable");
			Engine.objects.Remove(obj);
		}

		public static void Destroy (Object obj) {
			Engine.textures.Remove(obj);
		}
	}

	public class GameObject : Object {

		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add(this);
		}

		internal bool running {
			get { return activeSelf && Engine.objects.Contains(this); }
		}

		/// <summary>
		/// Awake and OnEnable run at once on an active object; Awake may destroy it before OnEnable.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			if (running) component.Send("Awake");
			if (running) component.Send("OnEnable");
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive (bool value) {
			if (value == activeSelf) return;
			activeSelf = value;
			if (Engine.objects.Contains(this)) SendMessage(value ? "OnEnable" : "OnDisable");
		}

		/// <summary>
		/// Calls the method of that name, private or public, on every component that has one.
		/// </summary>
		public void SendMessage (string methodName, params object[] args) {
			foreach (Component component in components.ToList()) component.Send(methodName, args);
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T>();
		}

		internal void Send (string methodName, params object[] args) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class MonoBehaviour : Component {

		bool started;
		readonly List<(float due, string methodName)> invokes = new List<(float, string)>();
		readonly List<IEnumerator> coroutines = new List<IEnumerator>();

		public void Invoke (string methodName, float time) {
			invokes.Add((Engine.time + time, methodName));
		}

		/// <summary>
		/// Runs the coroutine up to its first yield; each yield waits for the end of the frame.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext()) coroutines.Add(routine);
		}

		internal void RunInvokes () {
			foreach (var call in invokes.Where(c => c.due <= Engine.time).ToList()) {
				invokes.Remove(call);
				if (gameObject.running) Send(call.methodName);
			}
		}

		internal void RunUpdate () {
			if (!gameObject.running) return;
			if (!started) {
				started = true;
				Send("Start");
			}
			Send("Update");
		}

		internal void RunCoroutines () {
			foreach (IEnumerator routine in coroutines.ToList()) {
				coroutines.Remove(routine);
				if (gameObject.running && routine.MoveNext()) coroutines.Add(routine);
			}
		}
	}

	public static class Application {

		public static string persistentDataPath;
		// A player on a phone, not the Editor.
		public static bool isEditor = false;

		/// <summary>
		/// Destroys what is not kept, builds the scene that the host registered and tells every
		/// behaviour.
		/// </summary>
		public static void LoadLevel (int index) {
			foreach (GameObject obj in Engine.objects.Where(o => !o.kept).ToList()) Object.Destroy(obj);
			Engine.scenes[index]();
			foreach (GameObject obj in Engine.objects.ToList()) obj.SendMessage("OnLevelWasLoaded", index);
		}
	}

	public static class Debug {

		public static void Log (object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning (object message) {
			Console.WriteLine("Warning: " + message);
		}
	}

	/// <summary>
	/// Ints kept in memory, saved to a file in persistentDataPath and read back from it at the next
	/// start.
	/// </summary>
	public static class PlayerPrefs {

		static Dictionary<string, int> values;

		static string path {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, int> Values () {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(path)) {
					foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('='))) values[pair[0]] = int.Parse(pair[1]);
				}
			}
			return values;
		}

		public static int GetInt (string key) {
			Values().TryGetValue(key, out int value);
			return value;
		}

		public static void SetInt (string key, int value) {
			Values()[key] = value;
		}

		public static void Save () {
			File.WriteAllLines(path, Values().Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Screen {

		public static int width;
		public static int height;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class SleepTimeout {

		public const int NeverSleep = -1;
	}

	public enum ScreenOrientation { Unknown, LandscapeLeft }

	public class Camera : Component {

		public float aspect;

		public static Camera main {
			get { return Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {

		public AudioClip clip;

		public void Play () {
			Debug.Log(gameObject.name + " plays " + clip?.name);
		}

		// No audio device: the next Play says what plays.
		public void Stop () {
		}
	}

	public class Animator : Component {
	}

	public class Sprite {
	}

	public struct Vector2 {
	}

	public struct Vector3 {
	}

	public struct Rect {

		public Rect (float x, float y, float width, float height) {
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object {

		readonly int width;
		readonly int height;
		readonly byte[] pixels;

		public Texture2D (int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
			Engine.textures.Add(this);
		}

		// No renderer: the pixels stay blank.
		public void ReadPixels (Rect source, int destX, int destY) {
		}

		public void Apply () {
		}

		public byte[] EncodeToPNG () {
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	public class WaitForEndOfFrame {
	}
}
