/*
 * On click, loads the chosen language, clears the first-use flag, shows the main game object and
 * hides the gui object.
 */
using UnityEngine;

public class LangButtonClick : MonoBehaviour {

	public int lang_index;
	public GameObject MainGame;
	public GameObject gui;


	void OnClick () {
		AppController.LoadLang(lang_index);
		AppController.isFirstUse = false;

		MainGame.SetActive(true);
		gui.SetActive(false);

		Debug.Log("Lang Clicked = " + lang_index);
	}

}
