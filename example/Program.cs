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

		Ring();
		Camera source = Make<Camera>("Main Camera");
		source.transform.position = new Vector3(0, 0, -10);
		UIViewport viewport = Make<Camera>("ViewportCamera").gameObject.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = Make("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-4, 3, 0);
		viewport.bottomRight = Make("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(4, -3, 0);

		GameObject planet = Make<RotarPlaneta>("Planet").gameObject;
		Make<MirarALaCamara>("Moon", planet).transform.localPosition = new Vector3(3, 0, 0);
		Make<testScreen>("testScreen");
	}

	/// <summary>The stages round the ring, a 14th of a turn apart; a stage's click picks it and opens its timeline.</summary>
	static GameObject Ring()
	{
		GameObject ring = Make<EventDragRotarAnilloC>("Anillo").gameObject;
		ring.transform.position = new Vector3(0, 2, 0);
		foreach (Dorvavan.EtapasInfo info in AppController.Etapas)
		{
			GameObject etapa = Make<EtapaBehavior>("Etapa" + info.IdEtapa, ring).gameObject;
			etapa.GetComponent<EtapaBehavior>().id = info.IdEtapa;
			etapa.transform.localPosition = Quaternion.Euler(0, (info.IdEtapa - 1) * 360f / 14, 0) * new Vector3(0, 0, -5);
			etapa.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => {
				etapa.SendMessage("SetActive");
				Application.LoadLevel("lvl_01b");
			}));
			Make<UILabel>("Label", Make("Holder", etapa)).text = info.Etapa;
			etapa.transform.Find("Holder/Label").gameObject.AddComponent<AdjustOffset>();
		}
		return ring;
	}
}
