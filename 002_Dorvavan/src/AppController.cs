/*
 * Holds the app's global state in static fields: the stage list read from a per-language XML
 * resource, the main menu, the current language, and user settings stored in PlayerPrefs. The
 * static constructor reads saved settings first, so the stored language index chooses the resource
 * folder that the stage XML and the menu are loaded from. The song, sound, first-use and font
 * setters, and the language and music methods, write the settings back through SaveSettings. A
 * language switch rebuilds Language, Menu and the stage list before raising OnLangChanged.
 * LoadHito either hands its target to a loaded timeline or stores it and loads the timeline scene.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Dorvavan;
using System.Collections.Generic;
using System.Linq;

public static class AppController
{



	//
	// Data
	//

	public static int activeEtapaId = 1;
	/// <summary>
	/// Each LoadXMLData call replaces this with a new list, so references taken earlier still point
	/// at the previous list.
	/// </summary>
	public static List<EtapasInfo> Etapas;
	public static int _fontIndex = 8;
	private static int _songIndex = 0;
	private static bool _musicActive = true;
	private static bool _soundsActive = true;
	private static bool _isLoggedIn = false;
	private static bool _isFirstUse = true;
	/// <summary>
	/// Deep-link target that LoadHito stores when no timeline exists yet; ShouldLoadEjercicio is
	/// stored alongside it.
	/// </summary>
	public static HitosInfo HitoThatShouldLoad = null;
	public static bool ShouldLoadEjercicio = false;
	
	//
	// Language related
	//

	private static int langIndex = 0; /* This value makes the game to display Spanish as default lang. */
	public static bool langChanged = false;
	public static string activeLang = "Español";
	public static Dorvavan.Language Lang;


	/// <summary>
	/// Three parallel arrays indexed by langIndex: resource folder, display caption and NGUI
	/// Localization key. An entry added to one must go at the same position in the other two.
	/// </summary>
	private static string[] Langs 			= { "es-ar", "pt-br", "en-us" };
	private static string[] LangsCaptions 	= { "Español", "Portugués", "English" };
	private static string[] LangsKeyNgui	= { "Spanish", "Portuguese", "English" };

	//
	// Main menu related
	//
	public static List<MenuInfo> mainMenu;
	public static bool menuVisible = false;

	//
	// Constructor
	//
	static AppController ()
	{
		// Settings must load first, because langIndex is read here and it picks the folder that
		// LoadXMLData and the Menu constructor load from.
		LoadSettings();
		LoadXMLData();

		Lang = new Dorvavan.Language();

		Dorvavan.Menu menu = new Dorvavan.Menu();

		mainMenu = menu.GetItems();
	}

	//
	// Change callbacks; the one thing that is nice about statics.
	//
	public delegate void FontSizeChanged();
	public static event FontSizeChanged OnFontSizeChanged;
	public delegate void LangChanged();
	public static event LangChanged OnLangChanged;


	public static int fontIndex { 
		get {
			return _fontIndex;
		} 
		set {
			// Moves 3 away from the current value in the direction of the new one, e.g. from 8,
			// setting 9 gives 12 and setting 7 gives 4.
			int thisIndex = ((value > _fontIndex) ? (value + 3) : value - 3);
			// Clamps to 0–40. For example, from 38, setting 39 gives 42, which is stored as 40.
			// Because 40 differs from the unclamped 42, OnFontSizeChanged is not raised, although
			// the clamped value is still saved; the same holds at 0.
			_fontIndex = (thisIndex > 40) ? 40 : (thisIndex < 0) ? 0 : thisIndex;
			SaveSettings();
			
			if(_fontIndex == thisIndex && OnFontSizeChanged != null)
				OnFontSizeChanged();
		}
	}

	public static int songIndex
	{ 
		get{
			return _songIndex;
		} set {
			_songIndex = value;
			SaveSettings();
		}
	}

	/// <summary>
	/// Read-only. TurnMusic is the only code here that flips it, and it also updates the
	/// MusicHolder audio source.
	/// </summary>
	public static bool musicActive
	{ 
		get{ 
			return _musicActive;
		}
	}

	public static bool soundsActive
	{
		get{
			return _soundsActive;
		} set {
			_soundsActive = value;
			SaveSettings();
		}
	}

	/// <summary>
	/// Setting this is not persisted; only SaveLoggedStatus writes IsLoggedIn to PlayerPrefs.
	/// </summary>
	public static bool isLoggedIn
	{
		get {
			return _isLoggedIn;
		} set {
			_isLoggedIn = value;
		}
	}

	public static bool isFirstUse
	{
		get {
			return _isFirstUse;
		} set {
			_isFirstUse = value;
			SaveSettings();
		}
	}

	//
	// Load stuff
	//

	private static void LoadXMLData() {
	
		// The root element Datos holds the list. The asset path is the current language folder
		// plus biblia, so langIndex 1 gives pt-br/biblia.
		var serializer = new XmlSerializer(typeof(List<EtapasInfo>), new XmlRootAttribute("Datos"));

		TextAsset txtAsset = Resources.Load(Langs[langIndex] + "/biblia", typeof( TextAsset)) as TextAsset;
		TextReader tr = new StringReader(txtAsset.text); 

		using (XmlReader xmlReader = XmlReader.Create(tr)) {
			Etapas = (List<EtapasInfo>) serializer.Deserialize(xmlReader);
		}
	}

	public static EtapasInfo GetActiveEtapa() {
		for (int i = 0; i < Etapas.Count; i++) {
			if (Etapas[i].IdEtapa == activeEtapaId) {
				return Etapas[i];
			}
		}

		// Returns null when no stage has activeEtapaId.
		return null;
	}
	
	public static int GetEtapaIndex() {
		for (int i = 0; i < Etapas.Count; i++) {
			if (Etapas[i].IdEtapa == activeEtapaId) {
				return i;
			}
		}

		// Returns 0 when no stage matches, which is the same value as a match at the first
		// position.
		return 0;
	}

	//
	// Language associated functions
	//
	
	public static void LoadLang(int index) {

		// index must be 0–2. Any other value throws at LangsCaptions[index], after langIndex has
		// already been changed.
		langIndex = index;

		activeLang = LangsCaptions[index];
		langChanged = true;
		
		// The Localization key is set before Language and Menu are rebuilt, and langIndex before
		// Menu and LoadXMLData call getLangDir, so all three pick up the new language.
		Localization.language = LangsKeyNgui[index];
		Lang = new Dorvavan.Language();
		Dorvavan.Menu menu = new Dorvavan.Menu();
		mainMenu = menu.GetItems();
		LoadXMLData();

		SaveSettings();

		// Raised last, after the data and the saved settings are updated, so handlers read the new
		// language's content.
		if(OnLangChanged != null) OnLangChanged();
	}

	public static void LoadNextLang() {

		langIndex++;
		// Wraps after the last entry: index 2 goes back to 0.
		if (langIndex > Langs.Length - 1) {
			langIndex = 0;
		}

		activeLang = LangsCaptions[langIndex];
		langChanged = true;
		
		Localization.language = LangsKeyNgui[langIndex];
		Lang = new Dorvavan.Language();
		Dorvavan.Menu menu = new Dorvavan.Menu();
		mainMenu = menu.GetItems();
		LoadXMLData();

		SaveSettings();

		if(OnLangChanged != null) OnLangChanged();
	}

	public static string getLangDir() {
		return Langs[langIndex];
	}

	public static int getLangIndex() {
		return langIndex;
	}

	/// <summary>
	/// Needs an active GameObject named MusicHolder with an audio source. Turning music on
	/// re-enables the source and calls Play; turning it off only disables the source.
	/// </summary>
	public static void TurnMusic() {
		_musicActive = !_musicActive;
		GameObject go = GameObject.Find("MusicHolder");
		go.audio.enabled = _musicActive;
		if (_musicActive) {
			go.audio.Play();
		}
		SaveSettings();
	}

	//
	// Save and load settings
	//

	private static void SaveSettings()
	{
		// Writes all six settings on every call, whichever one changed. IsLoggedIn is written only
		// by SaveLoggedStatus.
		PlayerPrefs.SetInt("MusicActive", _musicActive?1:0);
		PlayerPrefs.SetInt("SoundsActive", _soundsActive?1:0);
		PlayerPrefs.SetInt("FirstUse", _isFirstUse?1:0);
		PlayerPrefs.SetInt("SongIndex", _songIndex);
		PlayerPrefs.SetInt("FontIndex", _fontIndex);
		PlayerPrefs.SetInt("LangIndex", langIndex);
		PlayerPrefs.Save();
	}

	private static void LoadSettings(){

		// Defaults when a key is absent: logged out, first use, music and sounds on, song 0, font
		// 3, language 0.
		_isLoggedIn = PlayerPrefs.GetInt("IsLoggedIn", 0) == 1 ? true : false;
		_isFirstUse = PlayerPrefs.GetInt("FirstUse", 1) == 1 ? true : false;
		_musicActive = PlayerPrefs.GetInt("MusicActive", 1) == 1 ? true : false;
		_soundsActive = PlayerPrefs.GetInt("SoundsActive", 1) == 1 ? true : false;
		_songIndex = PlayerPrefs.GetInt("SongIndex", 0);
		_fontIndex = PlayerPrefs.GetInt("FontIndex", 3);	 // 3 -> Index of normal font size...
		langIndex = 	PlayerPrefs.GetInt("LangIndex", 0);

		// The stored LangIndex must be 0–2, because it indexes LangsKeyNgui here.
		Localization.language = LangsKeyNgui[langIndex];

	}

	public static void SaveLoggedStatus() {
		// Only records a login. No method in this class persists a false value.
		_isLoggedIn = true;
		PlayerPrefs.SetInt("IsLoggedIn", _isLoggedIn?1:0);
		PlayerPrefs.Save();
	}

	//
	// Deeplinking
	//

	public static void LoadHito(int idHito, bool ejercicio) {
		HitosInfo hitoToLoad = null;

		foreach(EtapasInfo etapa in AppController.Etapas) {
			// DefaultIfEmpty(null) turns an empty Hitos list into a single null, so
			// SingleOrDefault returns null instead of nothing. Two hitos with the same id in one
			// stage make SingleOrDefault throw. The first stage with a match wins.
			hitoToLoad = etapa.Hitos.DefaultIfEmpty(null).SingleOrDefault(x => x != null && x.IdHito == idHito);
			if(hitoToLoad != null) {
				break;
			}
		}

		if(hitoToLoad == null)
		{
			// Deep link fails silently.
			Debug.Log("cant get hito");
			return;
		}

		// With no live timeline, the target is stored in the static fields and scene lvl_01b is
		// loaded; otherwise the existing timeline shows it at once.
		if(iTimeline.instance == null)
		{
			AppController.activeEtapaId = hitoToLoad.IdEtapa;
			AppController.ShouldLoadEjercicio = ejercicio;
			AppController.HitoThatShouldLoad = hitoToLoad;
			Application.LoadLevel("lvl_01b");
			// show it when the timeline loads
		}
		else
		{

			iTimeline.instance.ShowHito(hitoToLoad, ejercicio);
		}
	}
}
