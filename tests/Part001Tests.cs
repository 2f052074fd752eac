/*
 * Checks the lvl_00 demo scripts: the spinning planet, the moon kept unrotated, the singleton that
 * outlives scene loads and the on-screen box drawn for each touch.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The 001_part scripts in scene lvl_00.</summary>
public class Part001Tests
{
	[Fact]
	public void PlanetTurnsSpeedDegreesASecond()
	{
		Assert.Contains("Planet pos=(0, 0, 0) rot=(0, 5, 0)", Game.Run("frame 30;show Planet"));
	}

	[Fact]
	public void ChildRotationIsResetWhileThePlanetTurns()
	{
		// After 90 frames the moon's position has moved, while its own rotation reads zero.
		string shown = Game.After(Game.Run("frame 90;show Moon"), "show Moon");
		Assert.Matches(@"^Moon pos=\(2\.9\d?, 0, -0\.7\d?\) rot=\(0, 0, 0\)", shown);
	}

	[Fact]
	public void FirstSingletonSurvivesSceneLoads()
	{
		// The first AppRoot is disabled and the level is loaded twice more. One AppRoot and one
		// Planet remain, and GetInstance still returns the disabled original.
		string output = Game.Run("call AppRoot set_enabled False;load lvl_00;frame;load lvl_00;frame;show;call MyUnitySingleton GetInstance");
		Assert.Single(Regex.Matches(output, "^AppRoot ", RegexOptions.Multiline));
		Assert.Single(Regex.Matches(output, "^Planet ", RegexOptions.Multiline));
		Assert.Contains("[MyUnitySingleton] enabled=False", output);
		Assert.Contains("=> AppRoot", output);
	}

	[Fact]
	public void EachTouchGetsABoxWithYFlipped()
	{
		// Each box sits 50 pixels right of its touch, and its y is 788 minus the touch y: 300
		// gives 488, 100 gives 688.
		string gui = Game.After(Game.Run("touch 100 300 Began;touch 200 100 Moved;frame;gui"), "gui");
		Assert.Equal("Box \"X:100- Y: 300\" box (150, 488, 100, 40)\nBox \"X:200- Y: 100\" box (250, 688, 100, 40)\n", gui);
	}
}
