/*
 * On click, re-enables MainMenuHome on HomeUI, reactivates the listed objects and hides HelpUI,
 * which must still be active for GameObject.Find to locate it.
 */
using UnityEngine;

public class CloseHelp : MonoBehaviour {

	public GameObject[] ReenableOnClose;
	
	void OnClick() {
		MainMenuHome menu = GameObject.Find("HomeUI").GetComponent<MainMenuHome>();
		menu.enabled = true;
		
		foreach(GameObject go in ReenableOnClose) {
			go.SetActive(true);
		}
		
		GameObject.Find("HelpUI").SetActive(false);
	}
}
