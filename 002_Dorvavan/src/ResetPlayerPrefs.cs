/*
 * On click, erases every saved PlayerPrefs key and value.
 */
using UnityEngine;

public class ResetPlayerPrefs : MonoBehaviour {

	void OnClick () {
		PlayerPrefs.DeleteAll();
	
	}
}
