/*
 * Each test drives lvl_00 through Game.Run with a semicolon-separated command script and starting
 * preferences, then checks the text the run prints. Game.After picks out what one echoed command
 * printed. The same command written with extra spaces gives that command distinct text, so a later
 * repeat can be told apart from the first. Every test starts with the Open script, which leaves
 * the side menu fully slid out before anything is pressed.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>In lvl_00, logged in: the side menu, its help pages and the music.</summary>
public class MenuTests
{
	/// <summary>
	/// Starting preferences that skip the language picker and the login screen, so the menu button
	/// is available on the first frame.
	/// </summary>
	const string LoggedIn = "FirstUse=0 IsLoggedIn=1";
	/// <summary>
	/// One frame lets the scene start, and the twelve frames after the menu press let the menu
	/// finish opening before the first press or gui dump.
	/// </summary>
	const string Open = "frame;press ButtonMenu;frame 12;";

	[Fact]
	public void SideMenuListsMenuXmlAndRunsEachAction()
	{
		// The presses run in order against one open menu. Music and sound are turned off, the
		// contact page and quality changes are triggered, and the language is switched. Labels are
		// then read again and the app quits through the label in the new language.
		string output = Game.Run(Open + "gui;press Música: sí;press Sonidos: sí;press Escribinos;press Más calidad;press Menos calidad;press Idioma: Español;frame;show MusicHolder;call NGUITools get_soundVolume;gui;press Sair", null, LoggedIn);
		Assert.StartsWith("Area \"\" (0, 0, 300, 640)\nLabel \"Menú\" Title\nButton \"Ayuda\" Button\nButton \"Créditos\" Button\nLabel \"Opciones\" Label\nButton \"Música: sí\" Button\nButton \"Sonidos: sí\" Button\n", Game.After(output, "gui"));
		// The menu area is 300 wide, and a borderless button covers the rest of the screen from x
		// 300 onward, so a press outside the menu lands on it.
		Assert.Contains("Button \"Salir\" Button\nButton \"\" TransparentButton (300, 0, 553.33, 640)\n", Game.After(output, "gui"));
		Assert.Contains("[AudioSource] enabled=False", Game.After(output, "show MusicHolder"));
		// Pressing the sounds toggle leaves the global sound volume at zero.
		Assert.Equal("=> 0\n", Game.After(output, "call NGUITools get_soundVolume"));
		Assert.Contains("OpenURL: http://app1.contact.example/Default.aspx?tabid=59", output);
		// Quality goes up one step to Beautiful and then down one step to Good.
		Assert.Contains("QualityLevel: Beautiful\n> press Menos calidad\nQualityLevel: Good", output);
		// The second gui dump comes after the language change, so it is searched from the
		// NGUITools call onward. Its labels, including the toggles still reading off, show the
		// menu rebuilt in the new language.
		Assert.Contains("Label \"Menu\" Title\nButton \"Ajuda\" Button\nButton \"Créditos\" Button\nLabel \"Opções\" Label\nButton \"Música: não\" Button\nButton \"Sons: não\" Button\n", Game.After(output.Substring(output.IndexOf("> call NGUITools")), "gui"));
		Assert.EndsWith("Quit\n", Game.After(output, "press Sair"));
	}

	[Fact]
	public void OutsidePressShareAndLogoutCloseTheMenu()
	{
		// Three ways of closing the menu are tried in turn: the outside button, sharing the app
		// and logging out. Each close waits 13 frames for the slide-back animation.
		string output = Game.Run(Open + "press TransparentButton;frame 13;gui;press ButtonMenu;frame 12;press Compartir la aplicación;frame 13;gui;press ButtonMenu;frame 12;press Cerrar sesión;frame;show Login", null, LoggedIn);
		// After each of the first two closes, the gui dump holds nothing but the 64 by 64 menu
		// button.
		Assert.Equal(2, Regex.Matches(output, "> gui\nButton \"ButtonMenu\" ButtonMenu \\(0, 0, 64, 64\\)\n> ").Count);
		Assert.Contains("OpenURL: https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fwww.timeline-app.example%2Fshare%2F\n", output);
		// Logging out reloads lvl_00, and the login panel is visible afterwards.
		Assert.StartsWith("LoadLevel: lvl_00", Game.After(output, "press Cerrar sesión"));
		Assert.StartsWith("Login pos", Game.After(output, "show Login"));
	}

	[Fact]
	public void LiftingAFingerThatScrolledTheMenuRunsNoAction()
	{
		// The first finger moves 50 pixels before lifting, so the Créditos press it carries is
		// ignored. The second finger lifts where it began, so the same press opens the help page.
		string output = Game.Run(Open + "touch 100 300 Began;frame;touch 100 250 Moved;frame;touch 100 250 Ended;press Créditos;show HelpUI;touch 100 250 Began;frame;touch 100 250 Ended;press Créditos;show  HelpUI", null, LoggedIn);
		Assert.StartsWith("HelpUI (inactive)", Game.After(output, "show HelpUI"));
		Assert.StartsWith("HelpUI pos", Game.After(output, "show  HelpUI"));
	}

	[Fact]
	public void ToggleLabelFollowsItsStatus()
	{
		// Music is turned off by a direct call first, so the toggle reads no. Pressing it turns
		// the music back on and the label flips to sí.
		string output = Game.Run(Open + "call AppController TurnMusic;frame;gui;press Música: no;frame;show MusicHolder;gui", null, LoggedIn);
		Assert.Contains("Button \"Música: no\"", Game.After(output, "gui"));
		Assert.Contains("Button \"Música: sí\"", Game.After(output.Substring(output.IndexOf("> show")), "gui"));
		// Turning music back on restarts the first song.
		Assert.Contains("[AudioSource] enabled=True clip=Song1 isPlaying=True", output);
	}

	[Fact]
	public void HelpPagesShowInHelpUIAndClosingRestoresTheMenu()
	{
		string pages = string.Empty;
		// Each help item opens its page, the page's state is recorded, and the page is closed
		// before the next item is pressed.
		foreach (string item in new[] { "Ayuda", "Créditos", "Sitio del estudio", "Sitio de la fundación" })
			pages += "press " + item + ";show HelpUI;show HomeUI;show Anillo;click HelpUI/Close;frame;";
		string output = Game.Run(Open + pages + "gui;show  Anillo;show  HelpUI", null, LoggedIn);
		// Pages map in press order to htmlIndex 0 through 3, and each page's HTML starts with that
		// item's bold heading.
		Assert.Matches("HelpUI pos.*\n  \\[NGUIHTML\\].*html=\"<p><font size=\"32\"><b>Ayuda</b>.*\n  \\[HelpHTML\\] enabled=True htmlIndex=0", output);
		Assert.Matches("html=\"[^\n]*<b>Créditos</b>.*\n  \\[HelpHTML\\] enabled=True htmlIndex=1", output);
		Assert.Matches("html=\"[^\n]*<b>El estudio</b>.*\n  \\[HelpHTML\\] enabled=True htmlIndex=2", output);
		Assert.Matches("html=\"[^\n]*<b>La fundación</b>.*\n  \\[HelpHTML\\] enabled=True htmlIndex=3", output);
		// While a help page is open, the home menu component is disabled and the ring is hidden,
		// once for each of the four pages.
		Assert.Equal(4, Regex.Matches(output, "\\[MainMenuHome\\] enabled=False").Count);
		Assert.Equal(4, Regex.Matches(output, "Anillo \\(inactive\\)").Count);
		Assert.Contains("Button \"Ayuda\" Button", Game.After(output, "gui"));
		Assert.StartsWith("Anillo pos", Game.After(output, "show  Anillo"));
		Assert.StartsWith("HelpUI (inactive)", Game.After(output, "show  HelpUI"));
	}

	[Fact]
	public void OutsidePressRestoresOnlyWhatTheHelpPageHid()
	{
		// Closing a help page must not bring back the language picker it never hid. A later
		// outside press must not do so either, while the ring does come back.
		string output = Game.Run(Open + "press Ayuda;click HelpUI/Close;frame;show LangMenu;press Créditos;click HelpUI/Close;frame;press TransparentButton;frame 14;show  LangMenu;show Anillo", null, LoggedIn);
		Assert.StartsWith("LangMenu (inactive)", Game.After(output, "show LangMenu"));
		Assert.StartsWith("LangMenu (inactive)", Game.After(output, "show  LangMenu"));
		Assert.StartsWith("Anillo pos", Game.After(output, "show Anillo"));
	}

	[Fact]
	public void MusicTurnsOffAndOnAndChangeSongPlaysTheChosenSong()
	{
		// With no menu open, music is turned off and on again. The song index is set to 2 and the
		// song is changed, which plays Song3 because clip numbers run one above the index. The
		// saved preferences keep both values.
		string output = Game.Run("frame;call AppController TurnMusic;show MusicHolder;call AppController TurnMusic;call AppController set_songIndex 2;call MusicHolder ChangeSong;show  MusicHolder;prefs", null, LoggedIn);
		Assert.Contains("[AudioSource] enabled=False clip=Song1 isPlaying=False", Game.After(output, "show MusicHolder"));
		Assert.Contains("[AudioSource] enabled=True clip=Song3 isPlaying=True", Game.After(output, "show  MusicHolder"));
		Assert.Contains("MusicActive=1\nSongIndex=2\n", Game.After(output, "prefs"));
	}
}
