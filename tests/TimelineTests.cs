/*
 * Exercises the lvl_01b timeline reached by clicking a stage on the ring. Stage opens stage 1 and
 * Lesson clicks the first hito button. From there the tests check the columns and hito markers and
 * the reader's lesson and exercise HTML. They go back step by step through the top bar, open
 * exercises from the menu or by deep link and check the share links, which carry the current
 * stage, hito and exercise flag.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Scene lvl_01b, opened by a stage's click on the ring.</summary>
public class TimelineTests
{
	const string LoggedIn = "FirstUse=0 IsLoggedIn=1";
	/// <summary>
	/// Ten frames after the click give the level time to load and build its columns.
	/// </summary>
	const string Stage = "frame;click Etapa1;frame 10;";
	/// <summary>
	/// Twenty frames give the reader time to open and fill its HTML.
	/// </summary>
	const string Lesson = "click HitoButton(Clone);frame 20;";
	/// <summary>
	/// The share link the app builds when nothing is selected. Stage and hito details are appended
	/// as an encoded query.
	/// </summary>
	const string Sharer = "OpenURL: https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fwww.timeline-app.example%2Fshare%2F";

	static string Run(string commands) { return Game.Run(commands, null, LoggedIn); }

	[Fact]
	public void TimelineHasAColumnPerMomentoAndAClickOpensAHitoWithContent()
	{
		// The third hito button is clicked with only five frames to run, and the reader is still
		// closed. The first button with twenty frames opens the reader and hides the timeline.
		string output = Run(Stage + "show Timeline;click HitoButton(Clone)[2];frame 5;show Reader;" + Lesson + "show  Reader;show  Timeline");
		string timeline = Game.After(output, "show Timeline");
		Assert.Equal(2, Regex.Matches(timeline, "Column\\(Clone\\) pos").Count);
		Assert.Matches("TitleLabel\\(Clone\\).*\n.*text=\"Los patriarcas\" fontSize=23", timeline);
		// Abraham has a filled marker with a subtitle. Jacob's marker uses the empty variant.
		Assert.Matches("spriteName=\"Tipo-1\"(.|\n)*text=\"Abraham\"(.|\n)*text=\"Padre de la fe\"", timeline);
		Assert.Matches("spriteName=\"Tipo-3-empty\"(.|\n)*text=\"Jacob\"", timeline);
		Assert.Contains("text=\"Los orígenes\"", timeline);
		Assert.Contains("text=\"-2000 to -1700\"", timeline);
		Assert.Contains("spriteName=\"I\"", timeline);
		Assert.StartsWith("Reader (inactive)", Game.After(output, "show Reader"));
		Assert.StartsWith("Reader pos", Game.After(output, "show  Reader"));
		Assert.StartsWith("Timeline (inactive)", Game.After(output, "show  Timeline"));
	}

	[Fact]
	public void ReaderShowsTheLessonWithItsHeaderAndTheExerciseWithout()
	{
		// The lesson opens first, then its exercise, and then the font increase button is clicked.
		// That raises the HTML base size from 25 to 29.
		string output = Run(Stage + Lesson + "show HtmlPrefab(Clone);click Button - Ejercicio;frame 20;show  HtmlPrefab(Clone);click 3-btnMas;frame 20;show Html");
		string lesson = Game.After(output, "show HtmlPrefab(Clone)");
		Assert.Contains("html=\"<font color=\"#000000\" size=\"25\"><p><font size=\"25\"><font face=\"HelveticaNeue-Bold\">Los orígenes</font>&nbsp;&nbsp;|&nbsp;&nbsp;</font><font size=\"25\" color=\"#8d3c00\"><font face=\"HelveticaNeue-Bold\">Personaje</font>", lesson);
		Assert.Contains("<texture src=\"Lector/abraham\" width=\"600\" height=\"469\">", lesson);
		Assert.Contains("<spin width=\"50\"></spin><spin>Dios llamó a <font face=\"HelveticaNeue-Bold\">&nbsp;Abraham</font>&nbsp; y", lesson);
		Assert.Contains("Lectura:\t\t</font></font><img src=\"Lector/lineasimple\" width=\"600\" >", lesson);
		// Markup tags from the lesson source must not reach the rendered HTML.
		Assert.DoesNotMatch("<(h3|h5|n|tab|TituloLectura|icoLectura|leerbiblia)>", lesson);
		Assert.Matches("Button - Ejercicio pos", lesson);
		string exercise = Game.After(output, "show  HtmlPrefab(Clone)");
		Assert.Contains("html=\"<font color=\"#000000\" size=\"25\"><p><font size=\"25\"><font face=\"HelveticaNeue-Bold\">Ejercicio</font></font><br><font size=\"31\" color=\"#8d3c00\"><font face=\"HelveticaNeue-Bold\">La promesa a Abraham", exercise);
		Assert.DoesNotContain("Personaje", exercise);
		// Inside the exercise, the button that opens the exercise is hidden.
		Assert.Contains("Button - Ejercicio (inactive)", exercise);
		Assert.Contains("html=\"<font color=\"#000000\" size=\"29\">", Game.After(output, "show Html"));
	}

	[Fact]
	public void TopBarGoesBackStepByStepAndRunsItsButtons()
	{
		// Back from the exercise returns to the lesson, whose share label reads hito. Back again
		// returns to the timeline, labelled etapa. Three track clicks reach IcoMusica4 and a
		// fourth wraps to IcoMusica1. Turning the music off hides the track button. Home reloads
		// lvl_00 with the ring visible.
		string output = Run(Stage + Lesson + "click Button - Ejercicio;frame 20;click 2-btnBack;frame 20;show 8-btnShare;show Reader;click 2-btnBack;frame;show  8-btnShare;show Timeline;show  Reader"
			+ ";click 6-btnTrack;click 6-btnTrack;click 6-btnTrack;show Icon;click 6-btnTrack;show  Icon;click 5-btnMusic;show 6-btnTrack;click 0-btnMenu;frame 12;gui;press TransparentButton;frame 13;click 1-btnHome;frame;show Anillo");
		Assert.Contains("text=\"Compartir hito\"", Game.After(output, "show 8-btnShare"));
		Assert.Matches("Reader pos(.|\n)*<font face=\"HelveticaNeue-Bold\">Personaje", Game.After(output, "show Reader"));
		Assert.Contains("text=\"Compartir etapa\"", Game.After(output, "show  8-btnShare"));
		Assert.StartsWith("Timeline pos", Game.After(output, "show Timeline"));
		Assert.StartsWith("Reader (inactive)", Game.After(output, "show  Reader"));
		Assert.Contains("spriteName=\"IcoMusica4\"", Game.After(output, "show Icon"));
		Assert.Contains("spriteName=\"IcoMusica1\"", Game.After(output, "show  Icon"));
		Assert.StartsWith("6-btnTrack (inactive)", Game.After(output, "show 6-btnTrack"));
		Assert.Contains("Label \"Menú\" Title", Game.After(output, "gui"));
		Assert.StartsWith("LoadLevel: lvl_00", Game.After(output, "click 1-btnHome"));
		Assert.StartsWith("Anillo pos", Game.After(output, "show Anillo"));
	}

	[Fact]
	public void ExerciseMenuOpensAnExerciseChangingStageOnlyWhenNeeded()
	{
		// Exercise 1 belongs to the open stage, so the scroll stays visible at alpha 1. Exercise 2
		// is in another stage, so the scroll fades to alpha 0, the stage title changes and the
		// menu closes.
		string output = Run(Stage + "frame 10;click 7-btnEjercicios;frame;show EjerciciosMenu;click Ejercicio 1;frame 20;show HorizontalScroll;show Html;click 2-btnBack;click 2-btnBack;frame;"
			+ "click 7-btnEjercicios;frame;click Ejercicio 2;frame 20;show  HorizontalScroll;show TituloEtapa;show  Html;show EjerciciosMenu");
		Assert.Matches("text=\"1. Abraham\"(.|\n)*text=\"2. Moisés\"", Game.After(output, "show EjerciciosMenu"));
		Assert.Contains("[UIPanel] enabled=True alpha=1", Game.After(output, "show HorizontalScroll"));
		Assert.Contains("La promesa a Abraham", Game.After(output, "show Html"));
		Assert.Contains("[UIPanel] enabled=True alpha=0", Game.After(output, "show  HorizontalScroll"));
		Assert.Contains("text=\"El éxodo\"", Game.After(output, "show TituloEtapa"));
		Assert.Contains("La zarza ardiente", Game.After(output, "show  Html"));
		Assert.StartsWith("EjerciciosMenu (inactive)", Game.After(output.Substring(output.IndexOf("Ejercicio 2")), "show EjerciciosMenu"));
	}

	[Fact]
	public void DeepLinkOpensAHitoOrItsExerciseFromAnyScene()
	{
		// Id 999 only logs. Id 202 with true loads lvl_01b and opens that hito's exercise. Id 203
		// from inside lvl_01b prints nothing and loads no level, yet shows its lesson.
		string output = Run("frame;call AppController LoadHito 999 false;call AppController LoadHito 202 true;frame 25;show TituloEtapa;show Html;click 2-btnBack;click 2-btnBack;frame 10;call AppController LoadHito 203 false;frame 25;show  Html");
		Assert.Equal("LOG: cant get hito\n", Game.After(output, "call AppController LoadHito 999 false"));
		Assert.StartsWith("LoadLevel: lvl_01b", Game.After(output, "call AppController LoadHito 202 true"));
		Assert.Contains("text=\"El éxodo\"", Game.After(output, "show TituloEtapa"));
		Assert.Contains("La zarza ardiente", Game.After(output, "show Html"));
		Assert.Equal(string.Empty, Game.After(output, "call AppController LoadHito 203 false"));
		Assert.Contains("La alianza", Game.After(output, "show  Html"));
	}

	[Fact]
	public void AMissingLessonKeepsTheLastText()
	{
		// Hito 104 has no lesson text, so the reader keeps Abraham's text and does not switch to
		// Jacob.
		string output = Run(Stage + Lesson + "click 2-btnBack;frame;call AppController LoadHito 104 false;frame 25;show Reader");
		Assert.Matches("Reader pos(.|\n)*html=\"[^\n]*Abraham", Game.After(output, "show Reader"));
		Assert.DoesNotContain("Jacob", Game.After(output, "show Reader"));
	}

	[Fact]
	public void LanguageChangeSwitchesTimelineReaderAndShareLabel()
	{
		// The language button switches everything to Portuguese while the exercise is open: the
		// stage title, the exercise HTML and the share label.
		string output = Run(Stage + Lesson + "click Button - Ejercicio;frame 20;click 0-btnMenu;frame 12;press Idioma: Español;frame 25;show TituloEtapa;show Html;show 8-btnShare");
		Assert.Contains("text=\"As origens\"", Game.After(output, "show TituloEtapa"));
		Assert.Contains("<font face=\"HelveticaNeue-Bold\">Exercício</font></font><br><font size=\"31\" color=\"#8d3c00\"><font face=\"HelveticaNeue-Bold\">A promessa a Abraão", Game.After(output, "show Html"));
		Assert.Contains("text=\"Compartilhar exercício\"", Game.After(output, "show 8-btnShare"));
	}

	[Fact]
	public void ShareTheAppAStageAHitoOrItsLesson()
	{
		// The share button is clicked from the timeline, from the lesson and from the exercise. A
		// different number of spaces marks each click, and the app is then shared from the menu.
		string output = Run(Stage + "click 8-btnShare;" + Lesson + "click  8-btnShare;click Button - Ejercicio;frame 20;click   8-btnShare;click 0-btnMenu;frame 12;press Compartir la aplicación");
		// On the timeline, only etapa=1 is added.
		Assert.Equal(Sharer + "%3Fetapa%3D1\n", Game.After(output, "click 8-btnShare"));
		// From the lesson, the hito id and ejercicio=false are added. From the exercise the flag
		// is true, and sharing from the menu adds nothing.
		Assert.Equal(Sharer + "%3Fetapa%3D1%26idHito%3D102%26ejercicio%3Dfalse\n", Game.After(output, "click  8-btnShare"));
		Assert.Equal(Sharer + "%3Fetapa%3D1%26idHito%3D102%26ejercicio%3Dtrue\n", Game.After(output, "click   8-btnShare"));
		Assert.Equal(Sharer + "\n", Game.After(output, "press Compartir la aplicación"));
	}
}
