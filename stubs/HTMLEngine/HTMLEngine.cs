// Stand-in for the HTML renderer (HtEngine, NGUIHTML, NGUIDevice, Reader, PoolableObject): nothing
// is drawn; NGUIHTML keeps its html and works out the height the text would take.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace HTMLEngine
{
	public static class HtEngine
	{
		public static NGUI.NGUIDevice Device { get; private set; }

		public static void RegisterDevice(NGUI.NGUIDevice device) { Device = device; }
	}

	public class PoolableObject { }
}

namespace HTMLEngine.Core
{
	public class Reader { }
}

namespace HTMLEngine.NGUI
{
	public class NGUIDevice { }

	public class NGUIHTML : MonoBehaviour
	{
		string _html = string.Empty;
		public int maxLineWidth = 400;
		public int CompiledHeight { get; private set; }

		/// <summary>Setting it compiles the text.</summary>
		public string html
		{
			get { return _html; }
			set
			{
				_html = value;
				Compile();
			}
		}

		/// <summary>Each br or paragraph end starts a line, and text wraps at maxLineWidth; a character is half the largest font size wide and a line 5/4 of it high.</summary>
		void Compile()
		{
			int size = 20;
			foreach (Match m in Regex.Matches(_html, "size=\"(\\d+)\""))
				size = Math.Max(size, int.Parse(m.Groups[1].Value));
			int lines = 0;
			foreach (string part in Regex.Split(_html, "<br>|</p>", RegexOptions.IgnoreCase))
			{
				string text = System.Net.WebUtility.HtmlDecode(Regex.Replace(part, "<[^>]*>", string.Empty));
				lines += Math.Max(1, (int)Math.Ceiling(text.Length * size / 2.0 / Math.Max(1, maxLineWidth)));
			}
			CompiledHeight = lines * size * 5 / 4;
		}
	}
}
