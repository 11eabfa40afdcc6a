// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement), which cannot be had here. It holds only the members the game's
// scripts call, with Unity's object lifecycle, frames, Invoke, Destroy, Instantiate, Unity's null,
// PlayerPrefs kept in PlayerPrefs.txt and scenes loaded by name. What would reach a person (a sound,
// an URL, quitting) prints one line. Host is the stand-in's own part: the start program and the
// tests use it to register scene builders, run frames and press keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return Alive(a) == Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float seconds = 0) { Host.Destroy(obj, seconds); }

		public static T Instantiate<T>(T original) where T : Object { return Host.Instantiate(original); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new RectTransform { owner = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.ActiveChanged(this, value);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { owner = this };
			components.Add(component);
			if (activeInHierarchy)
				Host.Enable(component as MonoBehaviour);
			return component;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>()
		{
			return owner.components.OfType<T>().Concat(transform.children
				.Where(c => c.gameObject.activeSelf).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}

		// A copy made by Instantiate gets its own state where a shallow copy would share it.
		internal virtual void Copied() { }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Invocation { target = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { Host.invokes.RemoveAll(i => i.target == (object)this); }

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
		}

		/// <summary>
		/// print writes straight to the console in this stub, whereas Unity sends it to the log as
		/// Debug.Log does.
		/// </summary>
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Find matches only a direct child's name in this stub, unlike Unity, which also follows
		/// slash-separated paths to deeper children.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool playOnAwake;
		public AudioRolloffMode rolloffMode;
		public bool loop;
		public float volume = 1;
		public bool mute;

		public void Play() { PlayOneShot(clip); }

		/// <summary>
		/// Stop does nothing in this stub, unlike Unity, where it stops the clip that is playing.
		/// </summary>
		public void Stop() { }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!mute && volume > 0)
				Console.WriteLine("sound: " + oneShot.name);
		}
	}

	public class Sprite : Object { }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		/// <summary>
		/// time is internal in this stub, so game code cannot read it, unlike Unity's public
		/// Time.time.
		/// </summary>
		internal static float time;
	}

	public enum KeyCode { None, D, E, F, H, I, J, K, M, S, UpArrow, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return key == Host.pressed; }

		/// <summary>
		/// GetKeyUp is true in the same frame as the press in this stub, unlike Unity, where it is
		/// true only in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return key == Host.pressed; }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// platform is a settable field that starts as Android in this stub, unlike Unity, where it
		/// is a read-only property giving the platform the game runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void Quit()
		{
			Console.WriteLine("app: quit");
			Host.HasQuit = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static PlayerPrefs()
		{
			Load();
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
		}

		internal static void Load()
		{
			values = File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
				: new Dictionary<string, string>();
		}

		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			float value;
			return float.TryParse(GetString(key), System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// The engine's loop: scenes by name, frames, pending Starts, Updates, Invokes, tweens, Destroys
	/// and scene loads, in Unity's order.
	/// </summary>
	public static class Host
	{
		internal class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float at, rate;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static KeyCode pressed;
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static bool loading;
		internal static string activeScene, sceneToLoad;

		public static bool HasQuit { get; internal set; }

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		public static void PressKey(KeyCode key)
		{
			pressed = key;
			try { Frame(0); }
			finally { pressed = KeyCode.None; }
		}

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Send(b, "Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time)
					continue;
				if (i.rate > 0)
					i.at += i.rate;
				else
					invokes.Remove(i);
				Send(i.target, i.method);
			}
			DG.Tweening.DOTween.Step(Time.deltaTime, seconds);
			foreach (var d in destroys.ToArray())
			{
				if (d.Value <= Time.time && destroys.Remove(d))
					DestroyNow(d.Key);
			}
			if (sceneToLoad != null)
				Load();
		}

		static MonoBehaviour[] Behaviours()
		{
			return Object.FindObjectsOfType<MonoBehaviour>();
		}

		static void Load()
		{
			foreach (GameObject o in objects.ToArray())
				DestroyNow(o);
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			DG.Tweening.DOTween.KillAll();
			activeScene = sceneToLoad;
			sceneToLoad = null;
			loading = true;
			builders[activeScene]();
			loading = false;
			MonoBehaviour[] loaded = Behaviours();
			foreach (MonoBehaviour b in loaded)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in loaded)
				Send(b, "OnEnable");
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (loading || b == null)
				return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject o, bool active)
		{
			foreach (MonoBehaviour b in o.transform.GetComponentsInChildren<MonoBehaviour>())
			{
				if (active)
					Enable(b);
				else if (!loading)
					Send(b, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, float seconds)
		{
			if (obj)
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject o = obj as GameObject;
			if ((object)o == null)
			{
				Component c = (Component)obj;
				if (c.gameObject.activeInHierarchy)
					Send(c, "OnDisable");
				Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				invokes.RemoveAll(i => i.target == (object)c);
				return;
			}
			foreach (Transform child in o.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in o.components.ToArray())
			{
				if (o.activeInHierarchy)
					Send(c, "OnDisable");
				Send(c, "OnDestroy");
				c.destroyed = true;
			}
			o.transform.parent = null;
			o.destroyed = true;
			objects.Remove(o);
			invokes.RemoveAll(i => i.target.gameObject == (object)o);
		}

		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject root = original as GameObject ?? ((Component)(object)original).gameObject;
			var copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(root, null, copies);
			foreach (Component c in copies.Values.OfType<Component>().ToArray())
			{
				foreach (FieldInfo f in Fields(c.GetType()))
				{
					Object value = f.GetValue(c) as Object;
					if ((object)value != null && copies.ContainsKey(value))
						f.SetValue(c, copies[value]);
				}
			}
			copy.name = root.name + "(Clone)";
			if (copy.activeInHierarchy)
				ActiveChanged(copy, true);
			return (T)copies[original];
		}

		static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(o.name) { tag = o.tag };
			copy.SetActive(o.activeSelf);
			copies[o] = copy;
			copies[o.transform] = copy.transform;
			copy.transform.localPosition = o.transform.localPosition;
			copy.transform.parent = parent;
			foreach (Component c in o.components.Skip(1))
			{
				Component cc = (Component)c.Copy();
				cc.owner = copy;
				cc.Copied();
				if (cc is MonoBehaviour)
					((MonoBehaviour)cc).awoken = ((MonoBehaviour)cc).started = false;
				copy.components.Add(cc);
				copies[c] = cc;
			}
			foreach (Transform child in o.transform.children.ToArray())
				Copy(child.gameObject, copy.transform, copies);
			return copy;
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a message method by name, private or public, declared on the type or a base type.
		static void Send(Component target, string message)
		{
			string key = target.GetType().FullName + "." + message;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = method;
			}
			if (method == null)
				return;
			try { method.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Math.Clamp(value, 0, 1); }
		}
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;

		internal override void Copied() { onClick = new ButtonClickedEvent(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }

		public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }
	}
}
