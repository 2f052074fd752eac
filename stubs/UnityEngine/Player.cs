// Stand-in for the Unity player loop: scenes built by the host, the lifecycle messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded), SendMessage,
// coroutines, Instantiate, Destroy and level loads at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building, makingPrefab, quit;
		internal static string pendingLevel;
		internal static int frameCount;

		/// <summary>The host's builder for a scene; the order of the calls gives the level indexes.</summary>
		public static void AddScene(string name, Action build)
		{
			sceneOrder.Add(name);
			scenes[name] = build;
		}

		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Builds objects outside the scene: not found, not updated, only copied.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			makingPrefab = true;
			try { return build(); }
			finally { makingPrefab = false; }
		}

		/// <summary>A prefab that Resources.Load returns under this path.</summary>
		public static void AddResource(string path, GameObject prefab) { prefabs[path] = prefab; }

		/// <summary>Loads a level now, as the end of a frame would.</summary>
		public static void Load(string level)
		{
			Application.LoadLevel(level);
			EndOfFrame();
		}

		public static void Frame()
		{
			frameCount++;
			for (bool any = true; any; )
			{
				any = false;
				foreach (Behaviour b in behaviours.ToArray())
					if (!b.started && Live(b))
					{
						b.started = any = true;
						Call(b, "Start");
					}
			}
			// Unity also runs FixedUpdate for its physics steps; this loop never calls
			// FixedUpdate.
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				// Any yielded value other than a coroutine, WaitForEndOfFrame included, resumes on
				// the next frame after Update. Unity resumes WaitForEndOfFrame at the end of the
				// same frame.
				Coroutine inner = co.waitFor as Coroutine;
				if (!co.done && co.frame < frameCount && (inner == null || inner.done)) Step(co);
			}
			Each("LateUpdate");
			GUI.BeginFrame();
			Each("OnGUI");
			GUI.EndFrame();
			EndOfFrame();
			Input.EndFrame();
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Each(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, message);
		}

		static void EndOfFrame()
		{
			Flush();
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) Kill(go);
			int first = objects.Count;
			building = true;
			try { scenes[level](); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go, true);
			Flush();
			foreach (Behaviour b in behaviours.ToArray())
				if (Live(b)) Call(b, "OnLevelWasLoaded", sceneOrder.IndexOf(level));
			Flush();
		}

		static void Flush()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) Kill(o);
			}
		}

		//
		// Lifecycle
		//

		internal static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.live) return;
			b.live = false;
			Call(b, "OnDisable");
		}

		/// <summary>Runs after a hierarchy became active or inactive: Awake and OnEnable, or OnDisable and the end of its coroutines.</summary>
		internal static void Activate(GameObject go, bool on)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy != on) return;
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (on) Wake(b);
				else Disable(b);
			}
			if (!on) StopCoroutines(go);
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) Activate(t.gameObject, on);
		}

		internal static void Destroy(Object o, bool now)
		{
			if (Object.Dead(o)) return;
			if (now) Kill(o);
			else if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				End(c);
				c.gameObject.components.Remove(c);
				return;
			}
			Transform parent = go.transform.parent;
			KillTree(go);
			if (parent != null) parent.children.Remove(go.transform);
		}

		static void KillTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) End(c);
			StopCoroutines(go);
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform t in go.transform.children.ToArray()) KillTree(t.gameObject);
		}

		static void End(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				Disable(b);
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			if (b != null) behaviours.Remove(b);
		}

		//
		// Messages
		//

		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args)
						found = m;
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method of the component if it has one; an exception is logged, as Unity does.</summary>
		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(m, c, args);
			return true;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>SendMessage: the method, public or private, on every behaviour of the object.</summary>
		internal static void Send(GameObject go, string name, object value, bool requireReceiver)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Behaviour) || c.destroyed) continue;
				if (value != null && Call(c, name, value)) received = true;
				else if (Call(c, name)) received = true;
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		//
		// Coroutines
		//

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.waitFor = co.routine.Current;
			co.frame = frameCount;
		}

		static void StopCoroutines(GameObject go)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner.gameObject == go || co.owner.destroyed)
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		//
		// Instantiate: the hierarchy, its components and their public fields; references into the
		// original point at the copies.
		//

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool was = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				// Only public fields are copied. Unity also copies private fields marked
				// SerializeField and leaves out values it cannot serialize, such as delegates and
				// dictionaries, which this stub remaps or shares.
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, true);
			}
			finally { building = was; }
			copy.name = source.name + "(Clone)";
			if (!building && copy.activeInHierarchy) Activate(copy, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = go.AddComponent(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				map[c] = copy;
			}
			foreach (Transform t in source.transform.children)
				CopyTree(t.gameObject, map).transform.parent = go.transform;
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool publicOnly)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || !publicOnly)
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object Remap(object value, Dictionary<object, object> map)
		{
			object copy;
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (map.TryGetValue(value, out copy) || value is Object) return copy ?? value;
			Delegate d = value as Delegate;
			if (d != null)
				return d.Target != null && map.TryGetValue(d.Target, out copy) ? Delegate.CreateDelegate(d.GetType(), copy, d.Method) : d;
			Array array = value as Array;
			if (array != null)
			{
				Array a = (Array)array.Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) l.Add(Remap(item, map));
				return l;
			}
			if (value.GetType().Assembly != typeof(Player).Assembly) return value;
			copy = memberwiseClone.Invoke(value, null);
			CopyFields(value, copy, map, false);
			return copy;
		}
	}
}
