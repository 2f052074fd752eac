// The host's part, as Unity's scenes and player would do it: registers the scenes and prefabs,
// points Resources at the game's folder, loads lvl_00 and runs the console on stdin.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Register fills these and Reader and Timeline read them, so a scene that uses them must not
	/// be built before Register has run; until then they are null.
	/// </summary>
	static GameObject htmlPrefab, columnPrefab, hitoPrefab, titlePrefab, ejercicioPrefab;

	static void Main()
	{
		// Register goes first so the scenes and resources are added before Load names lvl_00.
		Register();
		Player.Load("lvl_00");
		// Run reads one command per line from standard input and returns on quit, at the end of
		// input, or once Player.quit is set.
		PlayerConsole.Run(Console.In);
	}

	/// <summary>The Resources folder, the scenes and the prefabs that Resources.Load returns.</summary>
	public static void Register()
	{
		// A set UNITY_RESOURCES wins; the upward search runs only when the variable is missing.
		Resources.folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? FindResources();
		Player.AddScene("lvl_00", Home);
		// The two dialogs differ only in the cancel flag: Dialog gets a Cancelar button and
		// Dialog-Aceptar does not.
		Player.AddResource("Dialog/Dialog", Player.Prefab(() => Dialog("Dialog", true)));
		Player.AddResource("Dialog/Dialog-Aceptar", Player.Prefab(() => Dialog("Dialog-Aceptar", false)));
		Player.AddScene("lvl_01", OldTimeline);
		Player.AddScene("lvl_01b", Timeline);
		htmlPrefab = Player.Prefab(Html);
		columnPrefab = Player.Prefab(Column);
		hitoPrefab = Player.Prefab(HitoButtonPrefab);
		titlePrefab = Player.Prefab(TitleLabel);
		ejercicioPrefab = Player.Prefab(EjercicioButton);
	}

	static string FindResources()
	{
		// Walks from the program's base directory up through each parent, so from a/b/bin it tries
		// a/b/bin, a/b, a and the root in turn, and returns the first that holds
		// 002_Dorvavan/Resources.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (Directory.Exists(Path.Combine(d.FullName, "002_Dorvavan", "Resources")))
				return Path.Combine(d.FullName, "002_Dorvavan", "Resources");
		// When no folder is found up to the root, a relative path is returned, so the result
		// depends on the working directory.
		return "Resources";
	}

	//
	// Helpers
	//

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// Callers pass false for objects that must start hidden, such as HelpUI, LangMenu, Anillo
		// and the Loading holders.
		go.SetActive(active);
		return go;
	}

	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		// Returns the added component, not the object, so callers reach the object through
		// .gameObject.
		return Make(name, parent, active).AddComponent<T>();
	}

	static GameObject Button(string name, GameObject parent, EventDelegate.Callback click)
	{
		// The callback goes into the button's onClick list; the object, not the UIButton, is
		// returned so callers can parent to it or store it.
		UIButton button = Make<UIButton>(name, parent);
		button.onClick.Add(new EventDelegate(click));
		return button.gameObject;
	}

	static Texture2D Texture(string name)
	{
		// A 1x1 texture that only carries a name; GUI.Control records image.name as the control's
		// content and matches queued presses against it, so this name is what a press must give.
		return new Texture2D(1, 1) { name = name };
	}

	/// <summary>HomeUI (the side menu) and HelpUI (its pages), as each scene with a menu has them.</summary>
	static GameObject Menus(UICamera nguiCamera, bool drawButton, params GameObject[] hideOnHelp)
	{
		// HelpUI is a root object that starts inactive; the menu keeps it as HelpPrefab.
		GameObject help = Make("HelpUI", null, false);
		help.AddComponent<HTMLEngine.NGUI.NGUIHTML>();
		Make<UICamera>("Camera", help);
		// CloseHelp gets the same array that the menu hides on help, so whatever the caller passes
		// is both hidden and restored.
		Make<CloseHelp>("Close", help).ReenableOnClose = hideOnHelp;
		MainMenuHome menu = Make<MainMenuHome>("HomeUI");
		menu.skin = new GUISkin();
		menu.ButtonMenu = Texture("ButtonMenu");
		menu.drawButton = drawButton;
		menu.HelpPrefab = help;
		// The HelpHTML the menu drives sits on the help object, beside its NGUIHTML.
		menu.htmlscript = help.AddComponent<HelpHTML>();
		menu.DisableOnHelp = hideOnHelp;
		// nguiCamera may be null, because OldTimeline passes none.
		menu.nguiCamera = nguiCamera;
		return menu.gameObject;
	}

	//
	// Prefabs
	//

	static GameObject Dialog(string name, bool cancel)
	{
		GameObject dialog = Make(name);
		Make<UILabel>("Texto", Make("ScrollView", dialog));
		GameObject panel = Make("Panel-Dialog", dialog);
		Make<UILabel>("Titulo", panel);
		// The listener is added before the buttons, since their callbacks are bound to this
		// instance's methods.
		DialogListener listener = dialog.AddComponent<DialogListener>();
		Button("Aceptar", panel, listener.aceptarClick);
		// Only the cancel variant gets a second button; both buttons sit in Panel-Dialog beside
		// Titulo.
		if (cancel) Button("Cancelar", panel, listener.cancelarClick);
		return dialog;
	}

	/// <summary>The reader's html: a panel that scrolls, the text, its background and the exercise button.</summary>
	static GameObject Html()
	{
		GameObject html = Make<UIPanel>("HtmlPrefab").gameObject;
		html.AddComponent<UIScrollView>();
		// Html is 600 wide, and the next line finds it by name to put NGUIHTML on the same object,
		// so renaming one means renaming both.
		Make<UIWidget>("Html", html).width = 600;
		html.transform.Find("Html").gameObject.AddComponent<HTMLEngine.NGUI.NGUIHTML>();
		Make<UISprite>("Papiro", html).spriteName = "papiro";
		Make<UIButton>("Button - Ejercicio", html);
		return html;
	}

	/// <summary>iTimeline's column: a vertical scroll view whose first child is the table of hitos.</summary>
	static GameObject Column()
	{
		GameObject column = Make<UIScrollView>("Column").gameObject;
		column.AddComponent<UIPanel>();
		Make<UITable>("Table", column);
		return column;
	}

	static GameObject HitoButtonPrefab()
	{
		UIWidget button = Make<UIWidget>("HitoButton");
		button.height = 140;
		HitoButton hito = button.gameObject.AddComponent<HitoButton>();
		hito.sprite = Make<UISprite>("Fondo", button.gameObject);
		hito.titulo = Make<UILabel>("Titulo", button.gameObject);
		hito.texto = Make<UILabel>("Texto", button.gameObject);
		// Drags adds DragH and DragV after Fondo, Titulo and Texto, so they become the fourth and
		// fifth children.
		return Drags(button.gameObject);
	}

	static GameObject TitleLabel()
	{
		return Drags(Make<UILabel>("TitleLabel").gameObject);
	}

	/// <summary>The horizontal and the vertical drag, in that order.</summary>
	static GameObject Drags(GameObject go)
	{
		Make<UIDragScrollView>("DragH", go);
		Make<UIDragScrollView>("DragV", go);
		return go;
	}

	static GameObject EjercicioButton()
	{
		GameObject button = Make<UIButton>("EjercicioButton").gameObject;
		Make<UILabel>("Label", button);
		return button;
	}

	//
	// Scenes
	//

	static iReader Reader(GameObject uiRoot)
	{
		// The reader is a UIPanel under the given root, and its Loading child starts inactive.
		iReader reader = Make<UIPanel>("Reader", uiRoot).gameObject.AddComponent<iReader>();
		reader.htmlHolder = Make("HtmlHolder", reader.gameObject);
		// htmlPrefab must already be set by Register, else the reader gets null.
		reader.htmlPrefab = htmlPrefab;
		reader.loading = Make("Loading", reader.gameObject, false);
		return reader;
	}

	/// <summary>The timeline of the active stage, its reader and top bar. The reader starts first and the timeline last, as iTimeline.Start needs.</summary>
	static void Timeline()
	{
		GameObject uiRoot = Make("UI Root");
		UICamera nguiCamera = Make<UICamera>("Camera", uiRoot);
		// DialogHolder and LoadingFb are root objects with no components, made only under these
		// names.
		Make("DialogHolder");
		Make("LoadingFb");
		Reader(uiRoot);
		iTopbar topbar = Make<iTopbar>("Topbar", uiRoot);
		GameObject bar = topbar.gameObject;
		Button("0-btnMenu", bar, topbar.MenuClick);
		Button("1-btnHome", bar, topbar.HomeClick);
		// Back is stored and switched off right after it is made, so the bar starts without it.
		topbar.btnBack = Button("2-btnBack", bar, topbar.BackClick);
		topbar.btnBack.SetActive(false);
		Button("3-btnMas", bar, topbar.IncreaseSize);
		Button("4-btnMenos", bar, topbar.DecreaseSize);
		Button("5-btnMusic", bar, topbar.ToggleMusic);
		// The track button gets an Icon sprite child; for the share button the topbar keeps its
		// label, not the button.
		topbar.btnTrack = Button("6-btnTrack", bar, topbar.ChangeTrack);
		Make<UISprite>("Icon", topbar.btnTrack);
		Button("7-btnEjercicios", bar, topbar.ShowEjercicios);
		topbar.labelShare = Make<UILabel>("Label", Button("8-btnShare", bar, topbar.Share));
		// EjerciciosMenu starts inactive, and the topbar holds its object.
		EjerciciosMenu ejercicios = Make<EjerciciosMenu>("EjerciciosMenu", uiRoot, false);
		ejercicios.ButtonPrefab = ejercicioPrefab;
		topbar.ejerciciosMenu = ejercicios.gameObject;

		iTimeline timeline = Make<iTimeline>("Timeline", uiRoot);
		GameObject go = timeline.gameObject;
		timeline.HorizontalScroll = Make<UIScrollView>("HorizontalScroll", go);
		// The horizontal scroll's panel starts at alpha 0, so it is invisible until its alpha is
		// raised.
		timeline.HorizontalScroll.gameObject.AddComponent<UIPanel>().alpha = 0;
		timeline.VerticalPanelsHolder = Make("Columns", timeline.HorizontalScroll.gameObject);
		timeline.VerticalPanelPrefab = columnPrefab;
		timeline.HitoButtonPrefab = hitoPrefab;
		timeline.TitleLabelPrefab = titlePrefab;
		timeline.anchorsReference = Make("Anchors", go).transform;
		timeline.TituloEtapa = Make<UILabel>("TituloEtapa", go);
		timeline.PeriodoEtapa = Make<UILabel>("PeriodoEtapa", go);
		timeline.IconoEtapa = Make<UISprite>("IconoEtapa", go);
		// The menu gets this scene's UICamera and no drawn button, and hides the top bar while
		// help is open; MainMenuHome is looked up again on the returned HomeUI object.
		topbar.menu = Menus(nguiCamera, false, bar).GetComponent<MainMenuHome>();
	}

	static void Home()
	{
		// AppRoot carries MyUnitySingleton, and FacebookManager and MusicHolder are its children.
		GameObject root = Make<MyUnitySingleton>("AppRoot").gameObject;
		Make<FacebookManager>("FacebookManager", root);
		GameObject music = Make<AudioSource>("MusicHolder", root).gameObject;
		// MusicHolder's songs are four AudioClips made with only a name, Song1 to Song4.
		music.AddComponent<MusicHolder>().Songs = new[] { "Song1", "Song2", "Song3", "Song4" }.Select(n => new AudioClip { name = n }).ToArray();
		UICamera nguiCamera = Make<UICamera>("Camera", Make("UI Root"));
		Make("DialogHolder");
		Make("LoadingFb");
		GameObject main = Make<FirstUseVerification>("Main").gameObject;
		RegistroNgui login = Make<RegistroNgui>("Login", main);
		login.email = Make<UIInput>("Email", login.gameObject);
		login.password = Make<UIInput>("Password", login.gameObject);
		login.loading = Make("Loading", login.gameObject, false);
		Button("LoginButton", login.gameObject, login.LoginClick);
		Button("ForgotButton", login.gameObject, login.ForgotPasswordClick);
		Button("RegisterButton", login.gameObject, login.RegisterClick);
		// LangMenu is a root object that starts inactive.
		GameObject langMenu = Make("LangMenu", null, false);
		main.GetComponent<FirstUseVerification>().LangMenu = langMenu;
		string[] languages = { "Español", "Português", "English" };
		// Each language gets a LangButtonClick named after it, whose lang_index is its place in
		// the array (Español 0, Português 1, English 2); all three point back to Main and to
		// LangMenu.
		for (int i = 0; i < languages.Length; i++)
		{
			LangButtonClick pick = Make<LangButtonClick>(languages[i], langMenu);
			pick.lang_index = i;
			pick.MainGame = main;
			pick.gui = langMenu;
		}
		GameObject logo = Make<UISprite>("Logo").gameObject;
		// The three logo names follow the same order as the languages array.
		logo.AddComponent<LoadMaterialLang>().Sprites = new[] { "logo-es-ar", "logo-pt-br", "logo-en-us" };
		Make<ResetPlayerPrefs>("ResetPlayerPrefs");

		// The ring is built inactive and is listed below in login.itemsToReEnable.
		GameObject ring = Ring();
		Camera source = Make<Camera>("Main Camera");
		// The main camera sits 10 units back on z; the viewport corners are (-4, 3, 0) and (4, -3,
		// 0), an 8 by 6 area centred on the origin.
		source.transform.position = new Vector3(0, 0, -10);
		UIViewport viewport = Make<Camera>("ViewportCamera").gameObject.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = Make("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-4, 3, 0);
		viewport.bottomRight = Make("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(4, -3, 0);

		GameObject planet = Make<RotarPlaneta>("Planet").gameObject;
		// Moon is Planet's child, 3 units out along Planet's local x.
		Make<MirarALaCamara>("Moon", planet).transform.localPosition = new Vector3(3, 0, 0);
		Make<testScreen>("testScreen");
		// The home menu draws its button and hides the ring and the planet while help is open; it
		// starts inactive and, like the ring, is listed for the login to re-enable.
		GameObject home = Menus(nguiCamera, true, ring, planet);
		home.SetActive(false);
		login.itemsToReEnable = new[] { ring, home };
	}

	/// <summary>The stages round the ring, a 14th of a turn apart; a stage's click picks it and opens its timeline.</summary>
	static GameObject Ring()
	{
		// The ring starts inactive and sits 2 units up.
		GameObject ring = Make<EventDragRotarAnilloC>("Anillo", null, false).gameObject;
		ring.transform.position = new Vector3(0, 2, 0);
		foreach (Dorvavan.EtapasInfo info in AppController.Etapas)
		{
			// One stage per entry of AppController.Etapas, named Etapa plus its id, with that id
			// copied onto its EtapaBehavior.
			GameObject etapa = Make<EtapaBehavior>("Etapa" + info.IdEtapa, ring).gameObject;
			etapa.GetComponent<EtapaBehavior>().id = info.IdEtapa;
			// Places the stage on a circle of radius 5 around the ring's centre: (0, 0, -5) is
			// turned about y by (IdEtapa - 1) * 360 / 14 degrees, so id 1 stays at (0, 0, -5) and
			// id 8, turned 180 degrees, lands at (0, 0, 5).
			etapa.transform.localPosition = Quaternion.Euler(0, (info.IdEtapa - 1) * 360f / 14, 0) * new Vector3(0, 0, -5);
			// etapa is declared inside the loop, so each closure keeps its own stage; SetActive is
			// sent to it before lvl_01b is loaded.
			etapa.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => {
				etapa.SendMessage("SetActive");
				Application.LoadLevel("lvl_01b");
			}));
			// The label sits in a Holder child and shows the id as a Roman numeral; the next line
			// finds it by the path Holder/Label.
			Make<UILabel>("Label", Make("Holder", etapa)).text = RomanNumerals.Roman.ToRoman(info.IdEtapa);
			etapa.transform.Find("Holder/Label").gameObject.AddComponent<AdjustOffset>();
		}
		return ring;
	}

	/// <summary>The older timeline, drawn with the immediate-mode GUI, and its top bar. The reader and the bar start before the timeline, which may hide itself at its start.</summary>
	static void OldTimeline()
	{
		GameObject uiRoot = Make("UI Root");
		// This scene's UICamera is not kept, so the menu below gets null for its camera.
		Make<UICamera>("Camera", uiRoot);
		iReader reader = Reader(uiRoot);
		GuiHolder bar = Make<GuiHolder>("GuiHolder");
		bar.options = new GUISkin();
		bar.MenuButton = Texture("MenuButton");
		bar.HomeButton = Texture("HomeButton");
		bar.BackButton = Texture("BackButton");
		bar.AmpliarFuenteButton = Texture("AmpliarFuente");
		bar.ReducirFuenteButton = Texture("ReducirFuente");
		bar.MusicOn = Texture("MusicOn");
		bar.MusicOff = Texture("MusicOff");
		// The four music icons, IcoMusica1 to IcoMusica4, are made by the same Texture helper.
		bar.IconosMusica = new[] { "IcoMusica1", "IcoMusica2", "IcoMusica3", "IcoMusica4" }.Select(Texture).ToArray();
		// The bar and TimelineLoad each carry their own AudioSource.
		bar.gameObject.AddComponent<AudioSource>();
		LoadTimelineData data = Make<LoadTimelineData>("TimelineLoad");
		data.skin = new GUISkin();
		data.txLapiz = Texture("Lapiz");
		// TimelineLoad is handed the reader built above.
		data.reader = reader;
		data.gameObject.AddComponent<AudioSource>();
		// The menu draws no button and hides TimelineLoad while help is open.
		Menus(null, false, data.gameObject);
	}
}
