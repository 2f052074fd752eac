/*
 * Builds a horizontal timeline for the active etapa, grouping its hitos by Momento into one
 * vertically scrolling column each. Start groups the data, fills the header, then either passes a
 * pending hito to the reader or draws the columns. Update lays the columns out on a later frame,
 * after they exist. RedrawTimeline tears the columns down and restarts that sequence, and it runs
 * on font-size and language changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvavan;

public class iTimeline : MonoBehaviour {
	public static iTimeline instance;
	
	public GameObject VerticalPanelsHolder;
	public GameObject VerticalPanelPrefab;
	public GameObject HitoButtonPrefab;
	public GameObject TitleLabelPrefab;
	public UIScrollView HorizontalScroll;
	public Transform anchorsReference;
	
	public UILabel TituloEtapa;
	public UILabel PeriodoEtapa;
	public UISprite IconoEtapa;
	
	private Dictionary<int, MomentoInfo> Momentos;
	private List<UIScrollView> scrolls = new List<UIScrollView>();
	private List<UITable> tables = new List<UITable>();
	
	private EtapasInfo Etapa;
	
	private bool finishedInit;
	private int skippedFrames;
	
	public void Start() {
		instance = this;
		InitMomentos();
		SetTitle();
		if (AppController.HitoThatShouldLoad != null) {
			ShowHito(AppController.HitoThatShouldLoad, AppController.ShouldLoadEjercicio);
		} else {
			DrawTimeline();
		}
		AppController.OnFontSizeChanged += RedrawTimeline;
		AppController.OnLangChanged += OnLangChanged;
		iTopbar.instance.UpdateShareLabel();
	}
	
	public void OnDestroy() {
		instance = null;
		AppController.OnFontSizeChanged -= RedrawTimeline;
		AppController.OnLangChanged -= OnLangChanged;
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public void Show() {
		gameObject.SetActive(true);
		if (!finishedInit) {
			DrawTimeline();
		}
	}
	
	/// <summary>
	/// Frames 0 to 2 only count up to 3. At 3, once drawing has finished, one call runs
	/// OrganizeTimeline (3→4), resets the scroll (4→5) and starts the fade (5→6). After that Update
	/// does nothing until RedrawTimeline sets the counter back to 0. If drawing has not finished,
	/// the counter waits at 3.
	/// </summary>
	public void Update() {
		if (skippedFrames > 5) {
			return;
		}
		if (finishedInit && skippedFrames == 3) {
			OrganizeTimeline();
		} else if (skippedFrames < 3) {
			skippedFrames++;
		}
		if (skippedFrames == 4) {
			HorizontalScroll.ResetPosition();
			skippedFrames++;
		}
		if (skippedFrames == 5) {
			TweenAlpha.Begin(HorizontalScroll.gameObject, .3f, 1f);
			skippedFrames++;
		}
	}
	
		
	/// <summary>
	/// Hitos that share a Momento value go into one MomentoInfo, in the order they appear in
	/// Etapa.Hitos, and each group later becomes one column.
	/// </summary>
	public void InitMomentos() {
		Etapa = AppController.GetActiveEtapa();
		Momentos = new Dictionary<int, MomentoInfo>();
		MomentoInfo momento;
		for (int i = 0; i < Etapa.Hitos.Count; i++) {
			if (!Momentos.ContainsKey(Etapa.Hitos[i].Momento)) {
				momento = new MomentoInfo();
				Momentos.Add(Etapa.Hitos[i].Momento, momento);
			} else {
				momento = Momentos[Etapa.Hitos[i].Momento];
			}
			momento.Hitos.Add(Etapa.Hitos[i]);
		}
	}
	
	/// <summary>
	/// The panel alpha is set to 0 so the columns stay hidden until Update starts the fade. When
	/// the object is inactive, nothing is drawn here, and Show draws later because finishedInit is
	/// now false.
	/// </summary>
	public void RedrawTimeline() {
		if (gameObject.activeSelf) {
			TweenAlpha tween = HorizontalScroll.gameObject.GetComponent<TweenAlpha>();
			if (tween != null)
				Destroy(tween);
		}
		HorizontalScroll.panel.alpha = 0;
		foreach(Transform t in VerticalPanelsHolder.transform) {
			Destroy(t.gameObject);
		}
		scrolls.Clear();
		tables.Clear();
		
		skippedFrames = 0;
		finishedInit = false;
		if (gameObject.activeSelf)
			DrawTimeline();
	}
	
	private void DrawTimeline() {
		GameObject scrollHolder, table;
		foreach(MomentoInfo momento in Momentos.Values) {
			scrollHolder = NGUITools.AddChild(VerticalPanelsHolder, VerticalPanelPrefab);
			Transform t = scrollHolder.transform;
			table = t.GetChild(0).gameObject;
			UIScrollView vertical = scrollHolder.GetComponent<UIScrollView>();
			foreach(HitosInfo hito in momento.Hitos) {
				// A hito with this type id gets a title label; every other hito gets a button.
				if (hito.IdTipoHito == 9) {
					InstantiateLabel(hito, table, vertical);
				} else {
					InstantiateButton(hito, table, vertical);
				}
			}
			tables.Add(table.GetComponent<UITable>());
			scrolls.Add(vertical);
			
			UIPanel panel = scrollHolder.GetComponent<UIPanel>();
			// Each column panel starts out anchored to the top and bottom of anchorsReference, so
			// it takes that height before OrganizeTimeline drops the anchor.
			panel.topAnchor.Set(anchorsReference, 1f, 0);
			panel.bottomAnchor.Set(anchorsReference, 0, 0);
			panel.UpdateAnchors();
		}
		finishedInit = true;
	}
	
	private void OrganizeTimeline() {
		Transform t;
		GameObject scroll;
		for (int i = 0; i < tables.Count; i++) {
			scroll = scrolls[i].gameObject;
			t = scroll.transform;
			// Columns are 360 units apart, starting at 155, so column i=2 sits at x=875.
			t.localPosition = new Vector3(i * 360f + 155, 0, 0);
			scrolls[i].ResetPosition();
			tables[i].Reposition();
			UIPanel panel = scroll.GetComponent<UIPanel>();
			panel.SetAnchor((GameObject)null);
		}
		skippedFrames++;
	}
	
	private void InstantiateLabel (HitosInfo hito, GameObject parent, UIScrollView VerticalScrollView) {
		GameObject labelObject = NGUITools.AddChild(parent, TitleLabelPrefab);
		UILabel label = labelObject.GetComponent<UILabel>();
		label.text = hito.Titulo;
		label.fontSize += AppController.fontIndex;
		// The label prefab needs at least two UIDragScrollView components. The first one found
		// drags the horizontal timeline and the second drags this column.
		UIDragScrollView[] dragscrolls = labelObject.GetComponentsInChildren<UIDragScrollView>();
		dragscrolls[0].scrollView = HorizontalScroll;
		dragscrolls[1].scrollView = VerticalScrollView;
	}
	
	private void InstantiateButton (HitosInfo hito, GameObject parent, UIScrollView VerticalScrollView) {
		GameObject buttonObject = NGUITools.AddChild(parent, HitoButtonPrefab);
		UIDragScrollView[] dragscrolls = buttonObject.GetComponentsInChildren<UIDragScrollView>();
		dragscrolls[0].scrollView = HorizontalScroll;
		dragscrolls[1].scrollView = VerticalScrollView;
		HitoButton butao = buttonObject.GetComponent<HitoButton>();
		butao.hito = hito;
		butao.UpdateButton();
	}
	
	private void SetTitle() {
		TituloEtapa.text = Etapa.Etapa;
		// Shown as "Desde to Hasta".
		PeriodoEtapa.text = Etapa.Desde + " to " + Etapa.Hasta;
		IconoEtapa.spriteName = RomanNumerals.Roman.ToRoman(Etapa.IdEtapa);
	}
	
	public void ShowHito (HitosInfo hito, bool ejercicio) {
	    StartCoroutine(ShowHitoCoroutine(hito, ejercicio));
	}
	
	/// <summary>
	/// Waits for two end-of-frame points, then passes the hito to the reader. It clears the pending
	/// request in AppController so the hito is not shown again.
	/// </summary>
	private IEnumerator ShowHitoCoroutine(HitosInfo hito, bool ejercicio) {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Debug.Log("showing hito " + hito.IdHito);
		iReader.instance.ejercicio = ejercicio;
		iReader.instance.hito = hito;
		AppController.HitoThatShouldLoad = null;
		AppController.ShouldLoadEjercicio = false;
		Hide();
    }
	
	public void ShowEjercicio (EjerciciosInfo ejercicio) {
		// A different etapa first rebuilds the grouping, header and columns, so the lookup below
		// searches the new etapa's hitos.
		if (ejercicio.IdEtapa != AppController.activeEtapaId) {
			AppController.activeEtapaId = ejercicio.IdEtapa;
			InitMomentos();
			SetTitle();
			RedrawTimeline();
		}
		
		// Gives null when no hito matches, and the method then returns early. More than one match
		// throws InvalidOperationException.
		HitosInfo hito = Etapa.Hitos.DefaultIfEmpty(null).SingleOrDefault(h => h != null && h.IdHito == ejercicio.IdHito);
		
		if (hito == null)
			return;
		
		iReader.instance.ejercicio = true;
		iReader.instance.hito = hito;
		Hide();
	}
	
	private void OnLangChanged() {
		InitMomentos();
		SetTitle();
		RedrawTimeline();
	}
		
}
