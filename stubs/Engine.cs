// Stand-in for the Unity engine: objects, components, messages, scenes and the frame step, plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		static readonly List<GameObject> pending = new List<GameObject>();

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			GameObject g = original.Copy(null);
			g.transform.SetParent(parent);
			g.transform.position = position;
			g.transform.rotation = rotation;
			GameObject.Wake(g);
			return g;
		}

		// Takes effect at the end of the frame, children included.
		public static void Destroy(GameObject g) => pending.Add(g);

		public static void DontDestroyOnLoad(GameObject g) => g.kept = true;

		internal Object Clone() => (Object)MemberwiseClone();

		internal static void EndFrame()
		{
			pending.ForEach(g => g.DestroyNow());
			pending.Clear();
		}

		// Calls a message such as Update by name, private or not; an exception is logged and play goes on.
		internal static void Send(Component c, string message, params object[] args)
		{
			try { c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args); }
			catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
		}
	}

	public sealed class GameObject : Object
	{
		// Stand-in: the objects of the loaded scenes in the order they were made; assets such as prefabs stay out.
		public static readonly List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		Transform t;
		// As in Unity, a destroyed object's transform can't be reached.
		public Transform transform { get => destroyed ? throw new NullReferenceException(name + " has been destroyed") : t; private set => t = value; }
		internal List<Component> components = new List<Component>();
		internal bool kept, asset;

		public GameObject(string name, bool asset = false)
		{
			this.name = name;
			this.asset = asset;
			AddComponent<Transform>();
			if (!asset) scene.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			Wake(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// A RectTransform replaces the Transform, as in Unity.
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			Wake(this);
			return c;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		internal GameObject Copy(Transform parent)
		{
			GameObject g = (GameObject)Clone();
			g.asset = g.kept = false;
			g.components = components.Select(c => (Component)c.Clone()).ToList();
			g.components.ForEach(c => c.gameObject = g);
			g.components.ForEach(c => c.awoken = c.started = false);
			g.transform = g.GetComponent<Transform>();
			g.transform.children = new List<Transform>();
			g.transform.Attach(parent);
			scene.Add(g);
			transform.children.ForEach(child => child.gameObject.Copy(g.transform));
			return g;
		}

		internal void DestroyNow()
		{
			t.children.ToList().ForEach(child => child.gameObject.DestroyNow());
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			scene.Remove(this);
			t.Attach(null);
		}

		// Sends Awake to the components that have not had it, once the object is active in a loaded scene.
		internal static void Wake(GameObject g)
		{
			if (g.asset || SceneManager.loading || !g.activeInHierarchy) return;
			foreach (Component c in g.components.Where(c => !c.awoken).ToList())
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			g.transform.children.ToList().ForEach(child => Wake(child.gameObject));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? point : parent.TransformPoint(point);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		// Keeps the world position and rotation, as Unity does by default.
		public void SetParent(Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Attach(p);
			position = pos;
			rotation = rot;
		}

		internal void Attach(Transform p)
		{
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
	}

	public enum KeyCode { Q, E }

	// A device stand-in: the host sets what happens in the next frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
	}

	public static class Time
	{
		public static float deltaTime;

		// Stand-in for the engine's loop, one frame of the given length: starts, updates, trigger checks and
		// end-of-frame destroys, then the one-frame input is cleared.
		public static void Frame(float seconds)
		{
			deltaTime = seconds;
			foreach (Behaviour b in Live().Where(b => !b.started).ToList())
			{
				if (!Runs(b)) continue;
				b.started = true;
				Object.Send(b, "Start");
			}
			foreach (Behaviour b in Live().ToList())
			{
				if (Runs(b) && b.started) Object.Send(b, "Update");
			}
			Physics.Triggers();
			Object.EndFrame();
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			Input.mouseDown = false;
		}

		static IEnumerable<Behaviour> Live() => GameObject.scene.ToList().SelectMany(g => g.components.OfType<Behaviour>());

		static bool Runs(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Stand-in for the build settings: what builds each scene, registered by the host.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool loading;

		public static void LoadScene(string sceneName)
		{
			if (!scenes.TryGetValue(sceneName, out Action build)) throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings");
			GameObject.scene.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.DestroyNow());
			loading = true;
			build();
			loading = false;
			GameObject.scene.ToList().ForEach(GameObject.Wake);
		}
	}
}
