/*
 * On start, a first-time user is sent to LangMenu, which is shown while this object is
 * deactivated.
 */
using UnityEngine;

public class FirstUseVerification : MonoBehaviour {

	public GameObject LangMenu;

	// Use this for initialization
	void Start () {
		if(AppController.isFirstUse) {
			LangMenu.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
