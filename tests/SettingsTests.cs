/*
 * Checks how lvl_00 starts from saved preferences. A language index picks the data loaded, first
 * use shows the language picker, and choosing a language saves settings that a second run with the
 * same prefs file picks up. The logo sprite follows the language, and resetting empties both the
 * preferences and their file.
 */
using System.IO;
using Xunit;

/// <summary>Settings, first use and the language picker in lvl_00.</summary>
public class SettingsTests
{
	[Fact]
	public void StartLoadsSavedSettingsThenThatLanguagesData()
	{
		// Language index 2 loads the English stage data, and the saved font and song indexes are
		// returned unchanged.
		string output = Game.Run("frame;call AppController GetActiveEtapa;call AppController get_fontIndex;call AppController get_songIndex", null, "LangIndex=2 FirstUse=0 FontIndex=6 SongIndex=2");
		Assert.Contains("=> EtapasInfo IdEtapa=1 Etapa=\"The origins\"", output);
		Assert.Contains("=> 6\n=> 2\n", Game.After(output, "call AppController get_fontIndex") + Game.After(output, "call AppController get_songIndex"));
	}

	[Fact]
	public void FirstUseShowsThePickerAndPickingALanguageEndsIt()
	{
		// A temporary file keeps the preferences between the two runs of this test.
		string prefs = Path.GetTempFileName();
		// No starting preferences means first use, so the picker is visible and Main is hidden
		// until Português is clicked.
		string first = Game.Run("frame;show LangMenu;show Main;click Português;frame;show LangMenu;show Main;prefs", prefs);
		Assert.StartsWith("LangMenu pos", Game.After(first, "show LangMenu"));
		Assert.StartsWith("Main (inactive)", Game.After(first, "show Main"));
		string picked = first.Substring(first.IndexOf("> click"));
		Assert.StartsWith("LangMenu (inactive)", Game.After(picked, "show LangMenu"));
		Assert.StartsWith("Main pos", Game.After(picked, "show Main"));
		// Choosing Português saves LangIndex 1 and FontIndex 3 and clears FirstUse.
		Assert.Contains("FirstUse=0\nFontIndex=3\nLangIndex=1\n", Game.After(first, "prefs"));

		// The second run reads the same file, so it skips the picker and loads the Portuguese
		// stage names.
		string second = Game.Run("frame;show Main;call AppController GetActiveEtapa", prefs);
		Assert.StartsWith("Main pos", Game.After(second, "show Main"));
		Assert.Contains("Etapa=\"As origens\"", second);
	}

	[Fact]
	public void SpriteFollowsTheLanguage()
	{
		string output = Game.Run("frame;show Logo;click English;frame;show Logo");
		Assert.Contains("spriteName=\"logo-es-ar\"", Game.After(output, "show Logo"));
		Assert.Contains("spriteName=\"logo-en-us\"", Game.After(output.Substring(output.IndexOf("> click")), "show Logo"));
	}

	[Fact]
	public void ResetClearsTheSavedSettings()
	{
		string prefs = Path.GetTempFileName();
		// The reset empties the preferences in memory as well as the file on disk.
		Assert.Equal(string.Empty, Game.After(Game.Run("frame;click ResetPlayerPrefs;prefs", prefs, "LangIndex=1 FirstUse=0"), "prefs"));
		Assert.Equal(string.Empty, File.ReadAllText(prefs));
	}
}
