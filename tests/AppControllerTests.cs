/*
 * Checks, in this process, the font index stepping, its clamping, its saving to prefs and its
 * change event. It also checks how the menu reads its items and that every language table gives a
 * string for each key the scripts read.
 */
using Dorvavan;
using UnityEngine;
using Xunit;

/// <summary>Rules of AppController, Menu and Language, in this process: the font size steps and what the start rests on.</summary>
[Collection("in process")]
public class AppControllerTests
{
	static AppControllerTests() { InProcess.Setup(); }

	[Fact]
	public void FontIndexStepsByThreeClampsAndNotifiesOnlyWhenNotClamped()
	{
		int told = 0;
		AppController.FontSizeChanged listener = () => told++;
		AppController.OnFontSizeChanged += listener;
		// Writing the backing field skips the setter, so setting the start value neither saves nor
		// notifies. From 3, one ++ lands on 7 and one -- returns to 3. Each of those fires the
		// listener, so told reaches 2.
		AppController._fontIndex = 3;
		AppController.fontIndex++;
		Assert.Equal(7, AppController.fontIndex);
		Assert.Equal(7, PlayerPrefs.GetInt("FontIndex", 0));
		AppController.fontIndex--;
		Assert.Equal(3, AppController.fontIndex);
		Assert.Equal(2, told);
		// At the ends the move is cut short: 39 goes to 40 and 1 goes to 0. Neither clamped move
		// notifies, so told is still 2 at the end.
		AppController._fontIndex = 39;
		AppController.fontIndex++;
		Assert.Equal(40, AppController.fontIndex);
		AppController._fontIndex = 1;
		AppController.fontIndex--;
		Assert.Equal(0, AppController.fontIndex);
		Assert.Equal(2, told);
		AppController.OnFontSizeChanged -= listener;
	}

	[Fact]
	public void MenuReadsButtonsLabelsTitlesAndToggles()
	{
		// Index 2 loads the table whose labels are English, which the assertions below expect.
		AppController.LoadLang(2);
		var items = new Menu().GetItems();
		Assert.Equal(MenuItemTypes.MENU_TITLE, items[0].type);
		Assert.Equal("Menu", items[0].label);
		Assert.Equal(MenuItemTypes.MENU_LABEL, items[3].type);
		// Item 1 is a plain button, whose off label is empty; item 4 is a toggle that carries both
		// an on and an off label.
		MenuInfo help = items[1], music = items[4];
		Assert.Equal(MenuItemTypes.MENU_BUTTON, help.type);
		Assert.Equal("WebAyuda", help.action);
		Assert.Equal(string.Empty, help.label_off);
		Assert.Equal("DisableMusic", music.action);
		Assert.Equal("Music: on", music.label);
		Assert.Equal("Music: off", music.label_off);
	}

	[Fact]
	public void LanguageMapsEveryKeyTheScriptsRead()
	{
		string[] keys = { "btn_exit", "msg_required_fields", "msg_activate_account", "msg_no_account", "msg_error_validation", "msg_incomplete_forgot", "msg_password_reset", "msg_error_forgot", "str_exercise_title", "str_reading", "str_meditation", "str_prayer", "str_contemplation", "str_action" };
		// All three tables must map every key to a non-empty string. The key is passed as the
		// failure message, so a miss names it.
		for (int lang = 0; lang < 3; lang++)
		{
			AppController.LoadLang(lang);
			foreach (string key in keys) Assert.False(string.IsNullOrEmpty(AppController.Lang.Strings[key]), key);
		}
		// After the loop, the table loaded last, index 2, is still the current one.
		Assert.Equal("Action", AppController.Lang.Strings["str_action"]);
	}
}
