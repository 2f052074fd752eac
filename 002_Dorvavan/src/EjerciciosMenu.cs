using UnityEngine;
using Dorvavan;

/// <summary>
/// The exercises menu that iTopbar shows and hides: a button for each hito with an exercise, in
/// every stage, numbered from 1. Picking one opens it in the reader and closes the menu.
/// </summary>
public class EjerciciosMenu : MonoBehaviour {
	public GameObject ButtonPrefab;

	/// <summary>
	/// Rebuilt each time the menu opens, so the titles follow the active language.
	/// </summary>
	void OnEnable() {
		foreach (Transform t in transform)
			Destroy(t.gameObject);

		int numero = 1;
		foreach (EtapasInfo etapa in AppController.Etapas) {
			foreach (HitosInfo hito in etapa.Hitos) {
				if (!hito.Ejercicio)
					continue;
				EjerciciosInfo ejercicio = new EjerciciosInfo();
				ejercicio.IdEtapa = etapa.IdEtapa;
				ejercicio.IdHito = hito.IdHito;
				ejercicio.Numero = numero++;
				ejercicio.Titulo = hito.Titulo;
				AddButton(ejercicio);
			}
		}
	}

	private void AddButton(EjerciciosInfo ejercicio) {
		GameObject button = NGUITools.AddChild(gameObject, ButtonPrefab);
		button.name = "Ejercicio " + ejercicio.Numero;
		button.GetComponentInChildren<UILabel>().text = ejercicio.Numero + ". " + ejercicio.Titulo;
		button.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => Pick(ejercicio)));
	}

	private void Pick(EjerciciosInfo ejercicio) {
		gameObject.SetActive(false);
		iTimeline.instance.ShowEjercicio(ejercicio);
	}
}
