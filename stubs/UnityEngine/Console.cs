// Stand-in for the player's input and a view of the scene: a console that reads one command a line
// (see README) and drives the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class PlayerConsole
	{
		public static void Run(TextReader input)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			string line;
			while (!Player.quit && (line = input.ReadLine()) != null)
			{
				line = Regex.Replace(line, @"(^|\s)#.*$", string.Empty).Trim();
				if (line.Length == 0) continue;
				Console.WriteLine("> " + line);
				string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				string rest = line.Substring(words[0].Length).Trim();
				switch (words[0])
				{
					case "load": Player.Load(rest); break;
					case "frame":
						int n = words.Length > 1 ? int.Parse(words[1]) : 1;
						for (int i = 0; i < n && !Player.quit; i++) Player.Frame();
						break;
					case "screen":
						Screen.width = int.Parse(words[1]);
						Screen.height = int.Parse(words[2]);
						break;
					case "click": Click(rest); break;
					case "press":
						GUI.presses.Add(rest);
						Player.Frame();
						break;
					case "type":
						GameObject field = Lookup(words[1]);
						if (field != null) field.GetComponent<UIInput>().value = rest.Substring(words[1].Length).Trim();
						break;
					case "mouse":
						Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
						Input.down = words[3] == "down";
						Input.up = words[3] == "up";
						Input.held = !Input.up;
						if (words.Length > 4) GUI.presses.Add(string.Join(" ", words.Skip(4)));
						Player.Frame();
						break;
					case "touch":
						Input.touchList.Add(new Touch { position = new Vector2(float.Parse(words[1]), float.Parse(words[2])), phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[3]) });
						break;
					case "call": CallMethod(words); break;
					case "show":
						if (rest.Length == 0)
							foreach (GameObject go in Player.objects.Where(o => o.transform.parent == null).ToArray()) Show(go, string.Empty);
						else
						{
							GameObject shown = Lookup(rest);
							if (shown != null) Show(shown, string.Empty);
						}
						break;
					case "gui": GUI.lastFrame.ForEach(Console.WriteLine); break;
					case "prefs":
						foreach (KeyValuePair<string, int> kv in PlayerPrefs.All) Console.WriteLine(kv.Key + "=" + kv.Value);
						break;
					case "quit": return;
					default: Console.WriteLine("unknown command: " + words[0]); break;
				}
			}
		}

		/// <summary>An object by name or path "Root/Child", inactive ones included; "Name[2]" is the third of that name.</summary>
		static GameObject Lookup(string path)
		{
			IEnumerable<GameObject> candidates = Player.objects;
			GameObject found = null;
			foreach (string part in path.Split('/'))
			{
				Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
				string name = m.Groups[1].Value;
				int index = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
				found = candidates.Where(go => go.name == name).ElementAtOrDefault(index);
				if (found == null) break;
				candidates = found.transform.children.Select(t => t.gameObject);
			}
			if (found == null) Console.WriteLine("not found: " + path);
			return found;
		}

		/// <summary>OnClick sent to the object as UICamera does, unless the object is inactive or the UICamera
		/// that sees it (the one under its root, else the scene's) is disabled.</summary>
		static void Click(string path)
		{
			// Unlike NGUI's UICamera, which finds its target by raycast under a press and release,
			// this picks the object by path and sends OnClick directly, with no raycast and no
			// OnPress first, so a widget hidden behind another or off screen is still clicked.
			GameObject go = Lookup(path);
			if (go == null) return;
			Transform root = go.transform;
			while (root.parent != null) root = root.parent;
			UICamera camera = root.GetComponentInChildren<UICamera>() ?? (UICamera)Player.behaviours.FirstOrDefault(b => b is UICamera && b.gameObject.activeInHierarchy);
			if (!go.activeInHierarchy) Console.WriteLine("not active: " + path);
			else if (camera != null && !camera.enabled) Console.WriteLine("click ignored: the UICamera is disabled");
			else Player.Send(go, "OnClick", null, false);
		}

		static void CallMethod(string[] words)
		{
			string[] args = words.Skip(3).ToArray();
			bool isObject = Player.objects.Any(o => o.name == words[1]) || Regex.IsMatch(words[1], @"[/\]]");
			GameObject go = isObject ? Lookup(words[1]) : null;
			object target = null;
			MethodInfo method = null;
			if (go != null)
				foreach (Component c in go.components)
				{
					method = Player.Method(c.GetType(), words[2], args.Length);
					target = c;
					if (method != null) break;
				}
			else if (!isObject)
			{
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(words[1])).FirstOrDefault(t => t != null);
				if (type != null) method = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == args.Length);
			}
			if (method == null)
			{
				Console.WriteLine("no method " + words[2] + " on " + words[1]);
				return;
			}
			ParameterInfo[] ps = method.GetParameters();
			object[] values = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
			object result = Player.Invoke(method, target, values);
			if (result is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			else if (method.ReturnType != typeof(void)) Console.WriteLine("=> " + Format(result));
		}

		/// <summary>An argument as the parameter's type; a vector is written "x,y,z".</summary>
		static object Convert(string text, Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, text);
			if (type != typeof(Vector3)) return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			float[] v = text.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}

		static void Show(GameObject go, string indent)
		{
			Transform t = go.transform;
			Console.WriteLine(indent + go.name + (go.activeSelf ? string.Empty : " (inactive)") + " pos=" + t.position + " rot=" + t.rotation.eulerAngles);
			foreach (Component c in go.components)
			{
				if (c is Transform) continue;
				string members = Members(c, c.GetType());
				if (c is Behaviour) members = "enabled=" + ((Behaviour)c).enabled + (members.Length > 0 ? " " : string.Empty) + members;
				Console.WriteLine(indent + "  [" + c.GetType().Name + "] " + members);
			}
			foreach (Transform child in t.children.ToArray()) Show(child.gameObject, indent + "  ");
		}

		/// <summary>The public fields and properties of simple types, declared below the engine's base classes.</summary>
		static string Members(object o, Type type)
		{
			List<string> members = new List<string>();
			for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				const BindingFlags own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				foreach (FieldInfo f in type.GetFields(own))
					if (Simple(f.FieldType)) members.Add(f.Name + "=" + Format(f.GetValue(o)));
				foreach (PropertyInfo p in type.GetProperties(own))
				{
					if (!Simple(p.PropertyType) || p.GetIndexParameters().Length > 0 || p.GetGetMethod() == null) continue;
					try { members.Add(p.Name + "=" + Format(p.GetValue(o))); }
					catch (Exception) { }
				}
			}
			return string.Join(" ", members);
		}

		static bool Simple(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Rect) || typeof(Object).IsAssignableFrom(t);
		}

		static string Format(object v)
		{
			if (v is float) return Mathf.Text((float)v);
			if (v is string) return "\"" + ((string)v).Replace("\n", "\\n") + "\"";
			if (v is Object) return Object.Dead((Object)v) ? "null" : ((Object)v).name;
			if (v == null || Simple(v.GetType())) return v == null ? "null" : v.ToString();
			return v.GetType().Name + " " + Members(v, v.GetType());
		}
	}
}
