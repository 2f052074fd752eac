// The host's part, as Unity's scenes and player would do it: registers the scenes and prefabs,
// points Resources at the game's folder, loads lvl_00 and runs the console on stdin.
using System;
using System.IO;
using UnityEngine;

static partial class Program
{
	static void Main()
	{
		Resources.folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? FindResources();
		Player.AddScene("lvl_00", Home);
		Player.Load("lvl_00");
		PlayerConsole.Run(Console.In);
	}

	static string FindResources()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, "002_Dorvavan", "Resources")))
				return Path.Combine(d.FullName, "002_Dorvavan", "Resources");
		return "Resources";
	}

	static void Home()
	{
	}
}
