// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle): nothing is drawn;
// each control of a frame is recorded as a line, and a Button returns true once when the host
// queued a press matching its text, texture name or style name.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public sealed class GUIStyleState
	{
		public Color textColor;
	}

	public sealed class RectOffset
	{
		public int left, right, top, bottom;
	}

	public sealed class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public float fixedWidth;

		public GUIStyle(string name) { this.name = name; }

		/// <summary>The style of that name in GUI.skin.</summary>
		public static implicit operator GUIStyle(string name) { return GUI.skin != null ? GUI.skin.GetStyle(name) : new GUIStyle(name); }
	}

	/// <summary>Styles by name; a name asked for the first time gets a plain style.</summary>
	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle box { get { return GetStyle("box"); } }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle(styleName);
			return s;
		}
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static int depth;
		internal static readonly List<string> presses = new List<string>();
		static List<string> lines = new List<string>();
		internal static List<string> lastFrame = new List<string>();

		internal static void BeginFrame() { lines = new List<string>(); }
		internal static void EndFrame()
		{
			lastFrame = lines;
			presses.Clear();
		}

		internal static bool Control(string kind, string text, Texture2D image, GUIStyle style, string rect)
		{
			string content = image != null ? image.name : text;
			string styleName = style != null ? style.name : string.Empty;
			lines.Add(kind + " \"" + content + "\"" + (styleName.Length > 0 ? " " + styleName : string.Empty) + rect);
			if (kind != "Button") return false;
			string plain = Regex.Replace(content ?? string.Empty, "<[^>]*>", string.Empty);
			int i = presses.FindIndex(p => p == content || p == plain || p == styleName);
			if (i < 0) return false;
			presses.RemoveAt(i);
			return true;
		}

		static string At(Rect r) { return " " + r; }

		public static void Box(Rect position, string text) { Control("Box", text, null, "box", At(position)); }
		/// <summary>
		/// Unlike Unity's GUI.Button, which is true on a mouse click, this is true only when
		/// Control finds a queued press equal to the content, the content with tags removed, or the
		/// style name; that press is then used up.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("Button", text, null, style, At(position)); }
		public static bool Button(Rect position, Texture2D image, GUIStyle style) { return Control("Button", null, image, style, At(position)); }
	}

	public static class GUILayout
	{
		public static bool Button(string text, GUIStyle style) { return GUI.Control("Button", text, null, style, string.Empty); }
		public static bool Button(Texture2D image, GUIStyle style) { return GUI.Control("Button", null, image, style, string.Empty); }
		public static void Label(string text, GUIStyle style) { GUI.Control("Label", text, null, style, string.Empty); }
		public static void Box(string text, GUIStyle style) { GUI.Control("Box", text, null, style, string.Empty); }
		public static void Box(Texture2D image, GUIStyle style) { GUI.Control("Box", null, image, style, string.Empty); }

		public static void BeginArea(Rect screenRect) { GUI.Control("Area", string.Empty, null, null, " " + screenRect); }
		/// <summary>
		/// The text is ignored here, while Unity shows it in the area.
		/// </summary>
		public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect); }
		public static void EndArea() { }
		/// <summary>
		/// Unity returns the position as the user scrolled it; here it always comes back unchanged.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(GUIStyle style) { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void BeginVertical(GUIStyle style) { }
		public static void EndVertical() { }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}
}
