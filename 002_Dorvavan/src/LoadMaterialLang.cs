using UnityEngine;


/// <summary>
/// Picks a sprite per language; Sprites must be indexed by language index.
/// </summary>
public class LoadMaterialLang : MonoBehaviour {

	public string[] Sprites;

	void Start () {
		gameObject.GetComponent<UISprite>().spriteName = Sprites[AppController.getLangIndex()];
	}

	void Update () {
		// Can run after LoadTimelineData has already cleared langChanged that frame, so the swap
		// may be missed.
		if(AppController.langChanged){
			gameObject.GetComponent<UISprite>().spriteName = Sprites[AppController.getLangIndex()];
			Debug.Log("Texture changed");
		}
	}
}
