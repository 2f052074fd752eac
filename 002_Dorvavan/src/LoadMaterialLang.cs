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
		// Compares names rather than reading langChanged, which LoadTimelineData may clear first.
		if(gameObject.GetComponent<UISprite>().spriteName != Sprites[AppController.getLangIndex()]){
			gameObject.GetComponent<UISprite>().spriteName = Sprites[AppController.getLangIndex()];
			Debug.Log("Texture changed");
		}
	}
}
