/*
 * Drives lvl_00 through scripted mouse, click and call commands and reads the printed scene. A
 * drag turns the stage ring, which settles on a step, and a stage click opens its timeline level.
 * Opening the menu cuts a pending snap short, and the viewport camera's rect and size follow its
 * corner objects.
 */
using Xunit;

/// <summary>In lvl_00: the stage ring and the viewport camera.</summary>
public class HomeTests
{
	const string LoggedIn = "FirstUse=0 IsLoggedIn=1";

	/// <summary>
	/// Builds a horizontal drag at y 300: a press at the first x, a hold at each later x, and a
	/// release at the last x.
	/// </summary>
	static string Drag(params int[] xs)
	{
		string s = "mouse " + xs[0] + " 300 down;";
		for (int i = 1; i < xs.Length; i++) s += "mouse " + xs[i] + " 300 hold;";
		return s + "mouse " + xs[xs.Length - 1] + " 300 up;";
	}

	[Fact]
	public void DragTurnsTheRingThatSnapsToAStepAndAStageClickOpensItsTimeline()
	{
		// The label is read before and after the drag. The second command gets an extra space so
		// that Game.After can find its own output rather than the first one's.
		string label = "call Anillo/Etapa1/Holder/Label get_localPosition";
		string output = Game.Run("frame;" + label + ";" + Drag(600, 580, 560) + "frame 60;show Anillo;" + label.Replace("call", "call  ")
			+ ";call LoadTimelineData set_loadEjercicio 102;click Etapa2;call AppController GetActiveEtapa;call LoadTimelineData get_loadEjercicio", null, LoggedIn);
		// A 40-pixel drag followed by 60 settling frames leaves the ring at this angle, and the
		// stage labels show Roman numerals.
		Assert.StartsWith("Anillo pos=(0, 2, 0) rot=(0, 51.43, 0)", Game.After(output, "show Anillo"));
		Assert.Matches("text=\"I\"(.|\n)*text=\"II\"", Game.After(output, "show Anillo"));
		Assert.Equal("=> (0, 0, 0)\n", Game.After(output, label));
		Assert.Equal("=> (0.55, 0, 0)\n", Game.After(output, label.Replace("call", "call  ")));
		Assert.StartsWith("LoadLevel: lvl_01b", Game.After(output, "click Etapa2"));
		Assert.Contains("=> EtapasInfo IdEtapa=2", output);
		// loadEjercicio was set to 102 before the stage click and reads 0 afterwards, so opening a
		// stage resets it.
		Assert.Equal("=> 0\n", Game.After(output, "call LoadTimelineData get_loadEjercicio"));
	}

	[Fact]
	public void ATurnUnderHalfAStepSnapsBack()
	{
		// A 10-pixel drag is under half a step, so after settling the ring is back at 0.
		Assert.StartsWith("Anillo pos=(0, 2, 0) rot=(0, 0, 0)", Game.After(Game.Run(Drag(600, 590) + "frame 60;show Anillo", null, LoggedIn), "show Anillo"));
	}

	[Fact]
	public void APressDuringASnapStartsFromItsTarget()
	{
		// The second drag starts two frames into the first one's snap. Its turn adds to the snap's
		// target, which the 60 frames then reach.
		string output = Game.Run(Drag(600, 580, 560) + "frame 2;" + Drag(560, 545, 530) + "frame 60;show Anillo", null, LoggedIn);
		Assert.StartsWith("Anillo pos=(0, 2, 0) rot=(0, 77.14, 0)", Game.After(output, "show Anillo"));
	}

	[Fact]
	public void AnOpenMenuMakesAPendingSnapJumpToItsTarget()
	{
		// The menu opens one frame after the drag, and the ring is already at the snap target, not
		// part way there.
		string output = Game.Run(Drag(600, 580, 560) + "press ButtonMenu;frame;show Anillo", null, LoggedIn);
		Assert.StartsWith("Anillo pos=(0, 2, 0) rot=(0, 51.43, 0)", Game.After(output, "show Anillo"));
	}

	[Fact]
	public void ViewportFollowsItsCorners()
	{
		// Moving TopLeft to (-2, 4, 0) changes the camera's rect and orthographicSize by the next
		// frame; the second show has an extra space so Game.After finds its own output.
		string output = Game.Run("frame;show ViewportCamera;call TopLeft set_position -2,4,0;frame;show  ViewportCamera");
		Assert.Contains("rect=(0.2, 0.2, 0.6, 0.6) orthographicSize=0.6", Game.After(output, "show ViewportCamera"));
		Assert.Contains("rect=(0.35, 0.2, 0.45, 0.7) orthographicSize=0.7", Game.After(output, "show  ViewportCamera"));
	}
}
