using UnityEngine;
using HTMLEngine.NGUI;

/// <summary>
/// Shows a page of the active language in its NGUIHTML each time it is enabled: htmlIndex 0 is
/// the help, 1 the credits, 2 and 3 the web pages.
/// </summary>
public class HelpHTML : MonoBehaviour {
	public int htmlIndex;

	void OnEnable() {
		TextAsset page = Resources.Load(AppController.getLangDir() + "/html/" + htmlIndex, typeof(TextAsset)) as TextAsset;
		if (page != null)
			GetComponent<NGUIHTML>().html = page.text;
	}
}
