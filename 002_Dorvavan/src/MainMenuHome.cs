/*
 * Draws a side menu built from AppController.mainMenu, easing its width between 0 and menuWidth.
 * Each menu button sends its action string as a message to this object, so each action names a
 * handler here, such as DisableMusic or WebAyuda. Opening the menu disables the NGUI camera.
 * Tapping outside the menu closes it, re-enables that camera and restores any objects hidden for a
 * help page.
 */
using UnityEngine;
using Dorvavan;

public class MainMenuHome : MonoBehaviour {

	public Texture2D ButtonMenu;
	public bool drawButton = false;
	Vector2 scrollPosition = Vector2.zero;

	public int menuWidth = 300;
	float initialMenuWidth;
	float endingMenuWidth;

	float tmpMenuWidth;
	float lerpPosition;
	bool scrollingMenu;
	Vector3 lastPos, lastDelta;

	public GUISkin skin;

	bool animateMenu = false;
	
	public GameObject HelpPrefab;
	public HelpHTML htmlscript;
	public GameObject[] DisableOnHelp;
	bool[] previousState;

	public UICamera nguiCamera;

	public GameObject Loading;

	void Update () {

		if(!AppController.menuVisible)
			return;

		ScrollTouch();
	}

	void OnGUI() {

		GUI.matrix = GUIMatrix.matrix;
		GUI.skin = skin;
		GUI.depth = -5;
		// The width eases at 2.5 per second, so opening or closing takes 0.4 seconds; once closing
		// finishes, menuVisible is cleared and the animation stops.
		if(animateMenu) {
			if(lerpPosition < 1) {
				lerpPosition += Time.deltaTime * 2.5f;
				tmpMenuWidth = Mathf.Lerp(initialMenuWidth, endingMenuWidth, lerpPosition);
			} else if (endingMenuWidth == 0){
				AppController.menuVisible = false;
				animateMenu = false;
			} else if (endingMenuWidth > 0) {
				AppController.menuVisible = true;
			}
		}

		float matrixRatio = GUIMatrix.scale;

		if(tmpMenuWidth > 0) {
			
			GUILayout.BeginArea(new Rect(0, 0, tmpMenuWidth, Mathf.Round(Screen.height / matrixRatio)));
				scrollPosition = GUILayout.BeginScrollView(scrollPosition);

		foreach(MenuInfo item in AppController.mainMenu) {
				switch(item.type) {
					case MenuItemTypes.MENU_BUTTON:

						// The music and sound items copy AppController's flags before drawing, so
						// their labels follow changes made elsewhere.
						if(item.action == "DisableMusic") {
							item.status = AppController.musicActive;
						}
						if(item.action == "DisableSounds") {
							item.status = AppController.soundsActive;						
						}

						// label_off shows while status is false, unless label_off is empty; a
						// press that ends a touch drag is ignored.
						if(GUILayout.Button( (!(item.status) && item.label_off != string.Empty) ? item.label_off : item.label, "Button") && !scrollingMenu) {
							SendMessage(item.action, item);
							item.status = !item.status;
						}
						break;

					case MenuItemTypes.MENU_LABEL:
						GUILayout.Label(item.label, "Label");
						break;

					case MenuItemTypes.MENU_TITLE:
						GUILayout.Label(item.label, "Title");
						break;
				}
			}

			if(GUILayout.Button(AppController.Lang.Strings["btn_exit"], "Button"))
						Application.Quit();
			

			GUILayout.EndScrollView();
			GUILayout.EndArea();

			// The transparent button covers everything to the right of the menu, so a tap there
			// starts closing and restores what a help page hid.
			if(GUI.Button(new Rect(tmpMenuWidth, 0, (Screen.width / matrixRatio) - tmpMenuWidth, Mathf.Round(Screen.height / matrixRatio)), string.Empty, "TransparentButton")) {
				initialMenuWidth = menuWidth;
				endingMenuWidth = 0;
				lerpPosition = 0;
				animateMenu = true;
				EnableOrDisable(true);
				if(nguiCamera != null) nguiCamera.enabled = true;
			}

		} else {
			// The corner button appears only when drawButton is set and the menu is fully closed.
			if(drawButton && GUI.Button(new Rect(0, 0, 64, 64), ButtonMenu, "ButtonMenu")) {
				ShowMenu();
			}
		}
	}

	private void ScrollTouch() {
		if(Input.touches.Length == 0) {
			return;
		}
		
		float matrixRatio = GUIMatrix.scale;
		
		Touch t = Input.GetTouch(0);
		
		switch(t.phase) {
			case TouchPhase.Began:
				lastPos = t.position * matrixRatio;
				lastDelta = Vector3.zero;
				// Cleared by a new touch, not on Ended, so OnGUI ignores the release that ends a drag.
				scrollingMenu = false;
				break;
			case TouchPhase.Stationary:
				lastDelta = Vector3.zero;
				break;
			case TouchPhase.Moved:

				scrollingMenu = true;

				lastDelta = new Vector3(t.position.x, t.position.y) - lastPos;
				lastPos = t.position;
				break;
		}
	}
	
	/// <summary>
	/// menuVisible is set at once, so LoadTimelineData stops handling drags while the menu slides
	/// in.
	/// </summary>
	public void ShowMenu() {
		initialMenuWidth = 0;
		endingMenuWidth = menuWidth;
		lerpPosition = 0;
		animateMenu = true;
		AppController.menuVisible = true;
		if(nguiCamera != null) nguiCamera.enabled = false;
	}

	void DisableMusic(MenuInfo sender) {
		AppController.TurnMusic();
		sender.status = AppController.musicActive;

	}

	void ChangeLanguage(MenuInfo sender) {
		AppController.LoadNextLang();
	}

	void WebDorvavan(MenuInfo sender) {		
		htmlWindowLoad(2);

	}


	void WebFundacionPane(MenuInfo sender) {		
		htmlWindowLoad(3);
	}

	/// <summary>
	/// Closes the menu the same way a tap outside it does, then shares.
	/// </summary>
	void ShareFacebook(MenuInfo sender) {

		initialMenuWidth = menuWidth;
		endingMenuWidth = 0;
		lerpPosition = 0;
		animateMenu = true;
		EnableOrDisable(true);
		if(nguiCamera != null) nguiCamera.enabled = true;

		FacebookManager.instance.ShareApp();
	
	   
	}

	void WebAyuda(MenuInfo sender) {
		htmlWindowLoad(0);
	}

	void WebCreditos(MenuInfo sender) {
		htmlWindowLoad(1);
	}

	void WebContacto(MenuInfo sender) {
		Application.OpenURL("http://app1.contact.example/Default.aspx?tabid=59");
	}

	void DisableSounds(MenuInfo sender) {
		AppController.soundsActive = !AppController.soundsActive;
        NGUITools.soundVolume = AppController.soundsActive?1f:0f;
	}

	void Logout(MenuInfo sender) {
		AppController.isLoggedIn = false;
		Application.LoadLevel("lvl_00");
	}

	/// <summary>
	/// Counts as visible while any width is on screen, including during the animation.
	/// </summary>
	public bool isMenuVisible() {
		return tmpMenuWidth > 0;
	}

	void QualityUp(MenuInfo sender) {
		QualitySettings.IncreaseLevel(false);
	}
	
	void QualityDown(MenuInfo sender) {
		QualitySettings.DecreaseLevel(false);	
	}

	/// <summary>
	/// Hides the listed objects and disables this menu before the help page opens at the given
	/// index.
	/// </summary>
	void htmlWindowLoad(int index){

		EnableOrDisable(false);
		GetComponent<MainMenuHome>().enabled = false;

		htmlscript.htmlIndex = index;
		HelpPrefab.SetActive(true);
	}

	/// <summary>
	/// Hiding records each object's active state; restoring replays those states by position, and
	/// does nothing if none were recorded.
	/// </summary>
	void EnableOrDisable(bool newState){

		int i = 0;

		if(newState){
			if(previousState == null){
				return;
			}
			foreach(GameObject go in DisableOnHelp){
				go.SetActive(previousState[i]);
				i++;	
			}
		}
		else
		{
			previousState = new bool[DisableOnHelp.Length];
			foreach(GameObject go in DisableOnHelp){
				previousState[i] = go.activeSelf;
				go.SetActive(false);
				i++;
			}
		}
	}

}
