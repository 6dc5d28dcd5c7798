// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): only the members the game's scripts call,
// kept to the engine rules in shared/DESIGN.md, and Engine, the part a host uses to load a scene, run its frames and
// hand over the back key. No physics, rendering, sound or animation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string ObjectName;
		internal bool Destroyed;

		public virtual string name { get { return ObjectName; } set { ObjectName = value; } }

		// A destroyed object tests false.
		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.Destroyed; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, and any other Object fails the cast, whereas
			// Unity also accepts a component and returns the copy's matching component.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) copy.Awaken();
			return copy;
		}

		// The scripts destroy whole objects only.
		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once and no OnDestroy is called, while Unity finishes
			// destroying an object after the current Update loop and calls its OnDestroy.
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			foreach (GameObject each in go.Tree())
			{
				each.Destroyed = true;
				each.Components.ForEach(c => c.Destroyed = true);
				Engine.Objects.Remove(each);
			}
		}

		// Components on active objects, enabled or not.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> Components = new List<Component>();
		bool ActiveSelf = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get { return ActiveSelf; } }
		public bool activeInHierarchy { get { return ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// Only active objects are found.
		public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			Components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return Components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>()
		{
			return Tree().SelectMany(o => o.Components.OfType<T>()).FirstOrDefault();
		}

		// An object first activated after the scene's load gets Awake at once.
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			ActiveSelf = value;
			if (!wasActive && activeInHierarchy && !Engine.Loading) Awaken();
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script handles does nothing here; Unity's default SendMessage logs
			// an error when it finds no receiver.
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName, value);
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.Children.ToArray().SelectMany(c => c.gameObject.Tree()));
		}

		internal void AwakenSelf()
		{
			foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToArray())
			{
				if (!behaviour.Awoken)
				{
					behaviour.Awoken = true;
					behaviour.Call("Awake");
				}
			}
		}

		internal void Awaken()
		{
			foreach (GameObject each in Tree())
			{
				if (each.activeInHierarchy) each.AwakenSelf();
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, ActiveSelf = ActiveSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in Components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone gives a shallow copy, so reference fields such as arrays or an
				// Animator's Bools dictionary stay shared with the original; Unity gives each
				// instance its own copy of serialized data.
				Component each = component.Clone();
				each.gameObject = copy;
				if (each is MonoBehaviour behaviour) behaviour.Awoken = behaviour.Started = false;
				copy.Components.Add(each);
			}
			foreach (Transform child in transform.Children) child.gameObject.Copy(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	// A child moves with its parent by translation only; a rotation is the direction it faces.
	public class Transform : Component
	{
		internal List<Transform> Children = new List<Transform>();
		Transform Parent;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return Parent == null ? localPosition : Parent.position + localPosition; }
			set { localPosition = Parent == null ? value : value - Parent.position; }
		}

		public Transform parent
		{
			get { return Parent; }
			set
			{
				Vector3 worldPosition = position;
				if (Parent != null) Parent.Children.Remove(this);
				Parent = value;
				if (value != null) value.Children.Add(this);
				position = worldPosition;
			}
		}

		public Vector3 forward { get { return rotation.Forward; } }
		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int index) { return Children[index]; }
		// Direct children, active or not.
		public Transform Find(string name) { return Children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public void LookAt(Vector3 worldPosition) { rotation = new Quaternion(worldPosition - position); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started;

		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add(Tuple.Create(this, methodName, Engine.Now + time));
		}

		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component { }

	// What the host reports when it rams a car: the other object and the hit's speed.
	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public class AudioSource : Behaviour
	{
		public bool Paused { get; private set; }
		public void Pause() { Paused = true; }
		public void UnPause() { Paused = false; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { Bools[name] = value; }
		public bool GetBool(string name) { return Bools.TryGetValue(name, out bool value) && value; }
		/// <summary>
		/// Play does nothing here, whereas Unity's Animator starts the state whose name hash is
		/// given.
		/// </summary>
		public void Play(int stateNameHash) { }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }

	public enum KeyCode { Escape = 27 }

	public class HideInInspector : Attribute { }

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this / length : zero; } }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 toTarget = target - current;
			return toTarget.magnitude <= maxDistanceDelta ? target : current + toTarget.normalized * maxDistanceDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		internal Vector3 Forward;
		internal Quaternion(Vector3 forward) { Forward = forward.normalized; }
		public static Quaternion identity { get { return new Quaternion(new Vector3(0, 0, 1)); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public static class Random
	{
		static readonly System.Random Generator = new System.Random();
		// max is excluded.
		public static int Range(int min, int max) { return max <= min ? min : Generator.Next(min, max); }
	}

	// Kept in memory.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public static int GetInt(string key) { return Values.TryGetValue(key, out object value) && value is int number ? number : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key) { return Values.TryGetValue(key, out object value) && value is float number ? number : 0f; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
	}

	public static class Input
	{
		/// <summary>
		/// Only the single key handed to Engine.ReleaseKey reports up, and only for one frame;
		/// Unity reports every key released in that frame.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return Engine.KeyUp == key; }
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static string OpenedUrl;
		public static bool HasQuit;

		// The scene is dropped and the next one built at the end of the frame.
		public static void LoadLevel(string name) { Engine.PendingScene = name; }
		/// <summary>
		/// The address is only recorded, where Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrl = url; }
		/// <summary>
		/// Quit only raises the flag that the host's loop checks, whereas Unity closes the running
		/// player.
		/// </summary>
		public static void Quit() { HasQuit = true; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	// The host's part: the scene's objects, loading a scene, running frames and releasing a key.
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static Action<string> BuildScene;
		internal static bool Loading;
		internal static float Now;
		internal static string PendingScene;
		internal static KeyCode? KeyUp;
		static KeyCode? PendingKeyUp;
		internal static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>>();

		// Drops the scene, builds the named one, then every active object gets Awake.
		public static void Load(string scene)
		{
			foreach (GameObject go in Objects.ToArray()) if (go) Object.Destroy(go);
			Invokes.Clear();
			PendingScene = null;
			Application.loadedLevelName = scene;
			Loading = true;
			BuildScene(scene);
			Loading = false;
			foreach (GameObject go in Objects.ToArray()) if (go.activeInHierarchy) go.AwakenSelf();
		}

		// A prefab is not part of the scene: it is not found and not updated.
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject each in go.Tree()) Objects.Remove(each);
			return go;
		}

		public static void ReleaseKey(KeyCode key) { PendingKeyUp = key; }

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Now += deltaTime;
			KeyUp = PendingKeyUp;
			PendingKeyUp = null;
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (Runs(behaviour) && !behaviour.Started)
				{
					behaviour.Started = true;
					behaviour.Call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) if (Runs(behaviour) && behaviour.Started) behaviour.Call("Update");
			foreach (var invoke in Invokes.Where(i => i.Item3 <= Now).ToArray())
			{
				Invokes.Remove(invoke);
				if (invoke.Item1) invoke.Item1.Call(invoke.Item2);
			}
			KeyUp = null;
			if (PendingScene != null) Load(PendingScene);
		}

		static bool Runs(MonoBehaviour behaviour) { return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy; }
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		float Value;
		public float maxValue = 1f;
		public float value { get { return Value; } set { Value = Math.Clamp(value, 0f, maxValue); } }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color;
	}
}
