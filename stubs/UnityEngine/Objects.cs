// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, Camera, AudioSource and the assets): the members the game's scripts call. The
// lifecycle behind them is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool deadA = Dead(a), deadB = Dead(b);
			return deadA || deadB ? deadA && deadB : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static void Destroy(Object o) { Player.Destroy(o, false); }
		public static void DestroyImmediate(Object o) { Player.Destroy(o, true); }
		public static Object Instantiate(Object original) { return Player.Instantiate(original); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			go.keep = true;
		}
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		internal bool keep;
		bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			inScene = !Player.makingPrefab;
			Add(new Transform());
			if (inScene) Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (!Player.building && activeInHierarchy != was) Player.Activate(this, value);
		}

		public static GameObject Find(string name)
		{
			return Player.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>Own and children's components, inactive objects left out.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go.activeInHierarchy && go.inScene) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && inScene)
			{
				Player.behaviours.Add(b);
				if (!Player.building && activeInHierarchy) Player.Wake(b);
			}
			return c;
		}
		void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public void SendMessage(string methodName) { Player.Send(this, methodName, null, true); }
		public void SendMessage(string methodName, object value) { Player.Send(this, methodName, value, true); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Keeps the local position, rotation and scale.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				// Unity's parent setter keeps the world position and rotation instead; here the
				// local values stay, so the world pose moves with the new parent.
				bool was = gameObject.activeInHierarchy;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				if (!Player.building && gameObject.activeInHierarchy != was) Player.Activate(gameObject, !was);
			}
		}

		public Vector3 position
		{
			// Parent scale is ignored here, unlike Unity, whose world position also applies each
			// parent's scale.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers, Space relativeTo) { Turn(Quaternion.Euler(eulers), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>A child by name or by a path "a/b", inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started, live;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) Player.Wake(this);
				else Player.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
	}

	/// <summary>A running coroutine; a coroutine that yields it waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForEndOfFrame { }

	/// <summary>An orthographic camera: orthographicSize is half the height of its view in world units.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main
		{
			// Unity's main camera is the first enabled camera tagged MainCamera; this stub takes
			// the first enabled camera on an active object, whatever its tag.
			get
			{
				foreach (GameObject go in Player.objects)
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float PixelsPerUnit { get { return Screen.height * rect.height / (2 * orthographicSize); } }
		Vector3 Centre { get { return new Vector3(Screen.width * (rect.x + rect.width / 2), Screen.height * (rect.y + rect.height / 2), 0); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector3 s = Centre + new Vector3(local.x, local.y, 0) * PixelsPerUnit;
			return new Vector3(s.x, s.y, local.z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			Vector3 local = (new Vector3(screen.x, screen.y, 0) - Centre) / PixelsPerUnit;
			return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// No sound is played: isPlaying stays true until the source is disabled, whereas in Unity
		/// it turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = enabled && gameObject.activeInHierarchy; }
		void OnDisable() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class Texture2D : Object
	{
		/// <summary>
		/// The size is ignored and the texture holds no pixels, unlike Unity's.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored: unlike Unity, AddComponent here does not add the required
		/// component.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
