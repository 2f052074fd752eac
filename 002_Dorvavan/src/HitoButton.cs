using UnityEngine;
using Dorvavan;

/// <summary>
/// A timeline button for one hito: shows its title and subtitle, takes the sprite of its type and
/// opens the hito in the reader when it has content.
/// </summary>
public class HitoButton : MonoBehaviour {
	public HitosInfo hito;
	public UILabel titulo;
	public UILabel texto;
	public UISprite sprite;

	public void UpdateButton() {
		titulo.text = hito.Titulo;
		texto.text = hito.Texto;
		titulo.fontSize += AppController.fontIndex;
		texto.fontSize += AppController.fontIndex;
		// Named as LoadTimelineData names its styles: Tipo-N, with -empty when there is no content.
		sprite.spriteName = "Tipo-" + hito.IdTipoHito + (hito.TieneContenido ? string.Empty : "-empty");
	}

	void OnClick() {
		if (hito.TieneContenido)
			iTimeline.instance.ShowHito(hito, false);
	}
}
