// Stand-in for the Unity engine's services: Application, PlayerPrefs (a file), Resources (a folder
// and the host's prefabs), QualitySettings, Debug, Input/Screen/Time (set by the host) and WWW
// (real HTTP, optionally sent to the host named by UNITY_WWW_HOST).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Console.WriteLine("LoadLevel: " + name);
			if (Player.HasScene(name)) Player.pendingLevel = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			Console.WriteLine("Quit");
			Player.quit = true;
		}
	}

	/// <summary>Saved in the file named by UNITY_PLAYERPREFS, by default PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static SortedDictionary<string, int> values;

		static string File { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

		internal static SortedDictionary<string, int> All
		{
			get
			{
				if (values == null)
				{
					values = new SortedDictionary<string, int>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							string[] kv = line.Split('=');
							if (kv.Length == 2) values[kv[0]] = int.Parse(kv[1]);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return All.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { All[key] = value; }
		public static void DeleteAll()
		{
			All.Clear();
			Save();
		}
		public static void Save() { System.IO.File.WriteAllLines(File, All.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	public static class Resources
	{
		/// <summary>The Resources folder; the host sets it.</summary>
		public static string folder = "Resources";

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A prefab the host registered, or a TextAsset from a file of that path with any extension.</summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Player.prefabs.TryGetValue(path, out prefab) && type.IsInstanceOfType(prefab)) return prefab;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			string full = Path.Combine(folder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => f == full || Path.ChangeExtension(f, null) == full);
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(file) };
		}
	}

	public static class QualitySettings
	{
		static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;

		public static void IncreaseLevel(bool applyExpensiveChanges) { Set(level + 1); }
		public static void DecreaseLevel(bool applyExpensiveChanges) { Set(level - 1); }
		static void Set(int value)
		{
			level = Math.Max(0, Math.Min(names.Length - 1, value));
			Console.WriteLine("QualityLevel: " + names[level]);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("LOG: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		internal static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Console.WriteLine("ERROR: " + e.GetType().Name + ": " + e.Message + " " + at);
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Mouse and touches as the host set them for the coming frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static Vector3 lastMouse;
		internal static bool down, held, up;
		internal static readonly List<Touch> touchList = new List<Touch>();

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>"Mouse X" and "Mouse Y" are the mouse's move since the last frame, in pixels.</summary>
		public static float GetAxis(string axisName)
		{
			Vector3 d = mousePosition - lastMouse;
			return axisName == "Mouse X" ? d.x : axisName == "Mouse Y" ? d.y : 0;
		}

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void EndFrame()
		{
			lastMouse = mousePosition;
			down = up = false;
			touchList.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool fullScreen = true;
	}

	public static class Time
	{
		/// <summary>Fixed: a frame is a thirtieth of a second.</summary>
		public static float deltaTime = 1f / 30;
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>The request runs when it is made; a coroutine that yields it goes on the next frame.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error { get; private set; }
		public string text { get; private set; }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			if (!string.IsNullOrEmpty(host))
				url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			try
			{
				HttpResponseMessage r = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
				text = string.Empty;
			}
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public void Dispose() { }
	}
}
