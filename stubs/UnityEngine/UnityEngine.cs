// Stand-in for the Unity engine: only the members the game's scripts call, with a plain frame loop
// (runFrame) that the host program drives. No rendering, physics engine or audio output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static List<Object> pendingDestroy = new List<Object>();
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = !(a is null) && !a.destroyed, aliveB = !(b is null) && !b.destroyed;
			return aliveA || aliveB ? ReferenceEquals(a, b) : true;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		// Destroyed objects go at the end of the current frame.
		public static void Destroy(Object obj) { pendingDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject g)
			{
				GameObject.all.Remove(g);
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform t in g.transform.children) DestroyImmediate(t.gameObject);
			}
			else ((Component)obj).gameObject.components.Remove((Component)obj);
		}
		internal static void destroyPending()
		{
			foreach (Object o in pendingDestroy.ToList()) if (!o.destroyed) DestroyImmediate(o);
			pendingDestroy.Clear();
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		// Only objects of the scene, never prefabs; the array is of the asked type (e.g. a Hat[]).
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = GameObject.live().SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).ToArray<Object>()).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		// Copies the original's whole object with its children and components; references inside the
		// copy point at the copy, as Unity does. Returns the copy of the original itself.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = copyOf(root, map);
			copy.name = root.name + "(Clone)";
			copy.transform.position = position;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>()) b.awake();
			return map[original];
		}
		static GameObject copyOf(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)c.MemberwiseClone();
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in original.transform.children)
			{
				GameObject childCopy = copyOf(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		// Set by the host on a prefab's root: the prefab and its children are never in the scene.
		public bool isPrefab;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public static GameObject Find(string name) { return live().FirstOrDefault(g => g.name == name); }
		internal static IEnumerable<GameObject> live() { return all.Where(g => !g.destroyed && !g.transform.root.gameObject.isPrefab).ToList(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	// Positions only: no rotation or scale. A child keeps its offset from its parent.
	public class Transform : Component
	{
		public Vector3 localPosition;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 position
		{
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
			}
		}
		public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
	}

	public class Renderer : Component { public bool enabled = true; }

	// A box around the object's position, facing the camera.
	public class Collider : Component { public Vector3 size; }

	public class AudioSource : Component
	{
		public bool isPlaying, mute;
		public void Play() { isPlaying = true; Console.WriteLine("AudioSource play: " + name); }
		public void Pause() { isPlaying = false; Console.WriteLine("AudioSource pause: " + name); }
	}

	public class MonoBehaviour : Component
	{
		class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public float resumeAt; }
		static List<Coroutine> coroutines = new List<Coroutine>();
		bool awoken, started;

		public static void print(object message) { Console.WriteLine(message); }

		// Runs at once up to the first yield, then on later frames: after null or a WWW (already
		// done, see WWW) on the next frame, after WaitForSeconds once that time has passed.
		public object StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (step(c)) coroutines.Add(c);
			return c;
		}
		static bool step(Coroutine c)
		{
			if (!c.routine.MoveNext()) return false;
			c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}

		void call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		internal void awake() { awoken = true; call("Awake"); }

		// One frame as Unity runs it: Awake and Start for the new scripts, Update for all, the
		// coroutines, then the objects destroyed during the frame.
		public static void runFrame()
		{
			List<MonoBehaviour> scripts = GameObject.live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in scripts) if (!b.awoken) b.awake();
			foreach (MonoBehaviour b in scripts) if (!b.started && !b.destroyed) { b.started = true; b.call("Start"); }
			foreach (MonoBehaviour b in scripts) if (b.started && !b.destroyed) b.call("Update");
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner.destroyed || (Time.time >= c.resumeAt && !step(c))) coroutines.Remove(c);
			destroyPending();
			Input.fire1Down = false;
			Time.time += Time.deltaTime;
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 400;
		public int pixelWidth = 480, pixelHeight = 800;
		public static Camera main { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		public static Camera mainCamera { get { return main; } }
		float scale { get { return 2 * orthographicSize / pixelHeight; } }
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (position.x - pixelWidth / 2f) * scale, c.y + (position.y - pixelHeight / 2f) * scale, c.z), new Vector3(0, 0, 1));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / scale + pixelWidth / 2f, (position.y - c.y) / scale + pixelHeight / 2f, position.z - c.z);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit { public Transform transform; }

	public static class Physics
	{
		// The collider under the ray nearest the camera (rays go along z from an orthographic camera).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			Collider nearest = GameObject.live().Select(g => g.GetComponent<Collider>()).Where(c => !(c is null)
				&& Math.Abs(c.transform.position.x - ray.origin.x) <= c.size.x / 2 && Math.Abs(c.transform.position.y - ray.origin.y) <= c.size.y / 2
				&& c.transform.position.z >= ray.origin.z && c.transform.position.z <= ray.origin.z + distance).OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { transform = nearest?.transform };
			return !(nearest is null);
		}
	}

	public static class Input
	{
		// Set by the host for one frame, like a finger touching the screen at mousePosition.
		public static bool fire1Down;
		public static Vector3 mousePosition;
		public static bool GetButtonDown(string buttonName) { return fire1Down && buttonName == "Fire1"; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 0.02f;
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion { public static Quaternion identity; }

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum SystemLanguage { English, French, German, Spanish, Italian, Portuguese, Russian, Japanese, Korean, Chinese, Unknown }

	public static class Application
	{
		// The device's language; here the user interface culture of the machine.
		public static SystemLanguage systemLanguage = Enum.TryParse(System.Globalization.CultureInfo.CurrentUICulture.Parent.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
		public static string loadedLevelName;
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		// No scene of the levels is here: the name is kept and printed.
		public static void LoadLevel(string name) { loadedLevelName = name; Console.WriteLine("LoadLevel: " + name); }
	}

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		// Files under Resources/ beside the program, looked up without their extension.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	// Saved in a text file, a key=value a line: the file named by PLAYER_PREFS, else PlayerPrefs.txt.
	public static class PlayerPrefs
	{
		static string path { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt"; } }
		static string loadedPath;
		static Dictionary<string, string> values;
		// Each file is read once, then kept in memory; every change is written through to it.
		static Dictionary<string, string> load()
		{
			if (path != loadedPath)
			{
				loadedPath = path;
				values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return values;
		}
		static void save(string key, string value)
		{
			load()[key] = value;
			File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
		}
		public static int GetInt(string key, int defaultValue) { return load().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static string GetString(string key, string defaultValue) { return load().TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { save(key, value.ToString()); }
		public static void SetString(string key, string value) { save(key, value); }
	}

	public enum TouchScreenKeyboardType { Default }

	// The on-screen keyboard; the host types into the last one opened and presses done.
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard opened;
		public string text;
		public bool done;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return opened = new TouchScreenKeyboard { text = text };
		}
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP POST of the form, done when the constructor returns. When WWW_HOST is set
	// (e.g. http://127.0.0.1:8787), the request goes to that scheme, host and port, path kept.
	public class WWW
	{
		static HttpClient client = new HttpClient();
		public string text, error;
		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			Uri uri = host == null ? new Uri(url) : new Uri(new Uri(host), new Uri(url).PathAndQuery);
			try
			{
				HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(form.fields) });
				text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (HttpRequestException e)
			{
				error = e.Message;
			}
		}
	}
}
