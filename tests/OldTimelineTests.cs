/*
 * Loads lvl_01 and checks the older timeline through gui dumps of two 360 by 1500 column areas. At
 * fills the shared Columns template with the corners of both areas, so one assertion pins where
 * each column sits. Mouse scripts show that a drag holds still until it passes 20 pixels and then
 * locks to one axis. Vertical drags move only the column under the pointer, horizontal drags move
 * both columns together, and columns ease back when pulled past an edge. The last test covers the
 * top bar: back, font size, music track and menu.
 */
using Xunit;

/// <summary>Scene lvl_01: the older timeline and top bar drawn with the immediate-mode GUI.</summary>
public class OldTimelineTests
{
	/// <summary>
	/// Two frames around the level load let the new scene start before any command reaches it.
	/// </summary>
	const string Load = "frame;load lvl_01;frame;";
	/// <summary>
	/// The four placeholders are the x and y of the first column area, then of the second. In
	/// lvl_01 the areas start at (10, 200) and (380, 200).
	/// </summary>
	const string Columns = "Area \"\" ({0}, {1}, 360, 1500)\nLabel \"<size=42>Los patriarcas</size>\" Titulo-2\nButton \"<size=42><b>Abraham</b></size>\" Clean\nButton \"<size=24><b>Padre de la fe</b></size>\" Clean\nBox \"Lapiz\" Lapiz\n"
		+ "Area \"\" ({2}, {3}, 360, 1500)\nButton \"<size=34><b>Isaac</b></size>\" Clean\nButton \"<size=28><b>Jacob</b></size>\" Clean\nButton \"<size=24><b>Israel</b></size>\" Clean\n";

	static string Run(string commands) { return Game.Run(commands, null, "FirstUse=0 IsLoggedIn=1"); }

	/// <summary>
	/// The invariant culture keeps the decimal point in values like 179.17, whatever culture the
	/// tests run under.
	/// </summary>
	static string At(float x1, float y1, float x2, float y2) { return string.Format(System.Globalization.CultureInfo.InvariantCulture, Columns, x1, y1, x2, y2); }

	[Fact]
	public void TimelineDrawsAColumnPerMomentoAndAPressOpensTheHito()
	{
		// After a press, TimelineLoad stays visible for one frame and is inactive 25 frames later,
		// once the hito's HTML is shown.
		string output = Run(Load + "gui;press Jacob;frame;show TimelineLoad;press Abraham;frame 25;show  TimelineLoad;show Html");
		Assert.EndsWith(At(10, 200, 380, 200), Game.After(output, "gui"));
		Assert.StartsWith("TimelineLoad pos", Game.After(output, "show TimelineLoad"));
		Assert.StartsWith("TimelineLoad (inactive)", Game.After(output, "show  TimelineLoad"));
		Assert.Contains("<font face=\"HelveticaNeue-Bold\">Personaje</font>", Game.After(output, "show Html"));
	}

	[Fact]
	public void ADragLocksToAnAxisPast20Pixels()
	{
		// The first hold moves 15 pixels on each axis and changes nothing. The next reaches 40
		// pixels down, locks the drag vertically and moves only the first column's y from 200 to
		// 179.17. The 30-pixel sideways move after that is ignored. A new drag goes 10 pixels up
		// and then 30 to the left, which locks it horizontally. At 50 pixels left, both columns
		// shift by 41.67: 10 becomes -31.67 and 380 becomes 338.33.
		string output = Run(Load + "mouse 100 400 down;mouse 115 415 hold;gui;mouse 115 440 hold;gui;mouse 145 440 hold;gui;mouse 145 440 up;mouse 500 400 down;mouse 500 390 hold;mouse 470 390 hold;mouse 450 390 hold;gui");
		// Splitting on the gui echo puts each dump in its own entry, with entry 0 holding
		// everything before the first dump.
		string[] frames = output.Split("> gui\n");
		Assert.Contains(At(10, 200, 380, 200), frames[1]);
		Assert.Contains(At(10, 179.17f, 380, 200), frames[2]);
		Assert.Contains(At(10, 179.17f, 380, 200), frames[3]);
		Assert.Contains(At(-31.67f, 179.17f, 338.33f, 200), frames[4]);
	}

	[Fact]
	public void ColumnsEaseBackPastTheEdges()
	{
		// Dragging 60 pixels right moves the columns from 10 to 60. Ten frames after release, they
		// have eased back to 10.
		string left = Run(Load + "mouse 500 400 down;mouse 530 400 hold;mouse 560 400 hold;gui;mouse 560 400 up;frame 10;gui");
		Assert.Contains(At(60, 200, 430, 200), left.Split("> gui\n")[1]);
		Assert.Contains(At(10, 200, 380, 200), left.Split("> gui\n")[2]);
		// A 210-pixel drag to the left snaps back to 10 on the default screen. On an 800 by 768
		// screen the first column stays at -73.33.
		string right = "mouse 500 400 down;mouse 470 400 hold;mouse 290 400 hold;mouse 290 400 up;frame 10;gui";
		Assert.Contains(At(10, 200, 380, 200), Game.After(Run(Load + right), "gui"));
		Assert.Contains(At(-73.33f, 200, 296.67f, 200), Game.After(Run("screen 800 768;" + Load + right), "gui"));
	}

	[Fact]
	public void PressesAreIgnoredWhileDraggingAndOnItsRelease()
	{
		// A press made while a 40-pixel drag is in progress is ignored, and so is a release over
		// Abraham. Only after a fresh press and release without movement does TimelineLoad close.
		string output = Run(Load + "mouse 500 400 down;mouse 540 400 hold;press Abraham;mouse 540 400 up Abraham;frame 25;show TimelineLoad;mouse 300 400 down;mouse 300 400 up Abraham;frame 25;show  TimelineLoad");
		Assert.StartsWith("TimelineLoad pos", Game.After(output, "show TimelineLoad"));
		Assert.StartsWith("TimelineLoad (inactive)", Game.After(output, "show  TimelineLoad"));
	}

	[Fact]
	public void TopBarButtonsAndTheStageTitleStrip()
	{
		// Setting loadEjercicio to 102 before the load opens that exercise directly. The first
		// back press returns to the hito, and the second to the timeline with its stage title
		// strip. Font enlarge widens the columns from 360 to 440 and font reduce brings them back.
		// Pressing MusicOn turns the music off, and the track icon then starts Song2.
		string output = Run("frame;call LoadTimelineData set_loadEjercicio 102;load lvl_01;frame 25;show Html;gui;press BackButton;frame 25;show  Html;press BackButton;frame;gui;"
			+ "press AmpliarFuente;gui;press ReducirFuente;gui;press MusicOn;show MusicHolder;press MusicOff;press IcoMusica1;frame;show  MusicHolder;gui;press MenuButton;frame 12;gui;press TransparentButton;frame 20;press HomeButton");
		string[] frames = output.Split("> gui\n");
		Assert.Contains("La promesa a Abraham", Game.After(output, "show Html"));
		Assert.Contains("Button \"BackButton\" MenuButton", frames[1]);
		Assert.DoesNotContain("Titulo", frames[1]);
		Assert.Contains("Personaje", Game.After(output, "show  Html"));
		Assert.DoesNotContain("BackButton", frames[2]);
		// The title strip shows the stage name together with its year range.
		Assert.Contains("Box \"\" Esfera1\nBox \"<size=38>Los orígenes</size> <size=28><color=#999999FF>-2000 a -1700 </color></size>\" Titulo\n", frames[2]);
		Assert.Contains("Area \"\" (10, 200, 440, 1500)", frames[3]);
		Assert.Contains("Area \"\" (10, 200, 360, 1500)", frames[4]);
		Assert.Contains("[AudioSource] enabled=False", Game.After(output, "show MusicHolder"));
		Assert.Contains("[AudioSource] enabled=True clip=Song2 isPlaying=True", Game.After(output, "show  MusicHolder"));
		// After the track button is pressed once, its icon becomes IcoMusica2.
		Assert.Contains("Button \"IcoMusica2\" MenuButton", frames[5]);
		Assert.Contains("Label \"Menú\" Title", frames[6]);
		Assert.StartsWith("LoadLevel: lvl_00", Game.After(output, "press HomeButton"));
	}
}
