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

	//
	// Helpers
	//

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	//
	// Scenes
	//

	static void Home()
	{
		Make<MyUnitySingleton>("AppRoot");
		Make("DialogHolder");
		Make("LoadingFb");
		GameObject main = Make<FirstUseVerification>("Main").gameObject;
		GameObject langMenu = Make("LangMenu", null, false);
		main.GetComponent<FirstUseVerification>().LangMenu = langMenu;
		string[] languages = { "Español", "Português", "English" };
		for (int i = 0; i < languages.Length; i++)
		{
			LangButtonClick pick = Make<LangButtonClick>(languages[i], langMenu);
			pick.lang_index = i;
			pick.MainGame = main;
			pick.gui = langMenu;
		}
		GameObject logo = Make<UISprite>("Logo").gameObject;
		logo.AddComponent<LoadMaterialLang>().Sprites = new[] { "logo-es-ar", "logo-pt-br", "logo-en-us" };
		Make<ResetPlayerPrefs>("ResetPlayerPrefs");

		GameObject planet = Make<RotarPlaneta>("Planet").gameObject;
		Make<MirarALaCamara>("Moon", planet).transform.localPosition = new Vector3(3, 0, 0);
		Make<testScreen>("testScreen");
	}
}
