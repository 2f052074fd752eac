/*
 * Lays out the active stage's milestones as columns, one per Momento value, draws them with
 * immediate-mode GUI and lets the user drag them. Update turns mouse input into scroll flags and a
 * per-frame delta. It then moves either the grabbed column vertically or all columns horizontally,
 * and eases the columns back after a horizontal drag overshoots an edge. OnGUI collects button
 * presses and, when no drag is active, hands the pressed milestone to the reader and deactivates
 * this object; BackFromHito undoes that. InitHitos rebuilds the columns after a language or font
 * change.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using Dorvavan;

/// <summary>
/// Result of drawing one milestone: whether its title button (a) or its text button (b) was pressed
/// this pass.
/// </summary>
public class BtnPress {
	public bool presseda, pressedb;
	public HitosInfo HitoAsociado;
}


/// <summary>
/// One column: its rectangle in GUI-matrix units and the milestones that share one Momento value,
/// in stage order.
/// </summary>
public class MomentoInfo {
	
	public Rect Columna;
	public List<HitosInfo> Hitos;

	public MomentoInfo() {
		Hitos = new List<HitosInfo>();
	}
}

public class LoadTimelineData : MonoBehaviour {
	
	public GUISkin skin;

	public Texture2D txLapiz;
	private bool scrollingVertical, scrollingHorizontal, wentBeyondLeft, wentBeyondRight;
	private int currentClicked;
	private Vector3 lastPos, startPos, lastDelta;
	private float lerpPosition;
	private EtapasInfo Etapa;
	private Dictionary<int, MomentoInfo> Momentos;
	private List<BtnPress> Buttons;

	public float HitoSpacing = 10, HitoWidth = 70;
	
	private float minDelta = 20;

	public bool showingPapiro, showingEjercicio;
	public iReader reader;
	GameObject readerGo;

	int multiplicador = 0;

	/// <summary>
	/// Id of a milestone whose exercise Start opens directly; 0 means none.
	/// </summary>
	static int _loadEjercicio = 0;
	public static int loadEjercicio{
		get{return _loadEjercicio;}
		set{_loadEjercicio = value;}
	}
	
	void Start () {
	
		readerGo = reader.gameObject;

		// Each font step adds multiplicador points to text sizes: 4 on screens wider than 1024, 2
		// otherwise.
		if(Screen.width > 1024){
			multiplicador = 4;
		}
		else
		{
			multiplicador = 2;
		}
		InitHitos();

		if(loadEjercicio == 0)
			return;
		
		ShowEjercicioExt();

	}
	
	public void InitHitos() {

		float initialPosition = 10;
		// A rebuild keeps the first column's current x, so the horizontal scroll survives; Update
		// indexes Momentos 1 to Count, so Momento values must run from 1.
		if(Momentos != null)
			initialPosition = Momentos[1].Columna.x;

		// For example, fontIndex 3 on a wide screen gives columns 300 + 3*4*10 = 420 wide.
		HitoWidth = 300 + AppController.fontIndex * multiplicador * 10;
		
		Etapa = AppController.GetActiveEtapa();
		Momentos = new Dictionary<int, MomentoInfo>();
		MomentoInfo mi;

		for(int i = 0; i < Etapa.Hitos.Count; i++) {

			if(!Momentos.ContainsKey(Etapa.Hitos[i].Momento)) {
				mi = new MomentoInfo();
				Momentos.Add(Etapa.Hitos[i].Momento, mi);
				// Columns follow order of first appearance: with width 300, spacing 10 and start
				// 10, the third column sits at (3-1)*310+10 = 630.
				mi.Columna = new Rect((Momentos.Count-1) * (HitoWidth + HitoSpacing) + initialPosition, 200, HitoWidth, 1500);
			} else
				mi = Momentos[Etapa.Hitos[i].Momento];
			
			mi.Hitos.Add(Etapa.Hitos[i]);
		}
	}
	

	void Update () {

		if(AppController.langChanged) {
			InitHitos();
			AppController.langChanged = false;
		}
		
		if(AppController.menuVisible)
			return;
		
		if(wentBeyondLeft || wentBeyondRight) {
			if(!scrollingHorizontal && !scrollingVertical) {
				// Eases each column toward its resting x, with lerpPosition reaching 1 after about
				// 0.2 seconds, and only while no drag is active.
				if(lerpPosition < 1) {
					lerpPosition += Time.deltaTime * 5;
					Rect r;
					for(int i = 1; i <= Momentos.Count; i++) {
						r = Momentos[i].Columna;
						// A left overshoot, or content narrower than the screen, returns the
						// columns to the left margin of 10; otherwise a right overshoot lines the
						// last column up with the right edge.
						if(wentBeyondLeft || (wentBeyondRight && (Screen.width/GUIMatrix.scale) > Momentos.Count * (HitoWidth + HitoSpacing))) {
							r.x = Mathf.Lerp(r.x, (i-1) * (HitoWidth+HitoSpacing) + 10, lerpPosition);
						} else if(wentBeyondRight) {
							r.x = Mathf.Lerp(r.x, (Screen.width/GUIMatrix.scale) - (Momentos.Count - i + 1) * (HitoWidth + HitoSpacing), lerpPosition);
						}
						Momentos[i].Columna = r;
					}
				} else {
					wentBeyondLeft = wentBeyondRight = false;
				}
				
			}
		}
		
		if(!showingPapiro)
			UpdateMouse();
		
		// A vertical drag moves only the grabbed column and puts every other column back at y 200.
		if(scrollingVertical) {
			
			Rect r = Momentos[currentClicked].Columna;
			r.y -= lastDelta.y;
			Momentos[currentClicked].Columna = r;
			
			for(int i = 1; i <= Momentos.Count; i++) {
				if(i == currentClicked) continue;
				r = Momentos[i].Columna;
				r.y = 200;
				Momentos[i].Columna = r;
			}
		
		} else if(scrollingHorizontal) {
			// The first and last milestones' columns act as the two ends; a left overshoot,
			// meaning the first column passes x 11, rules out a right one.
			MomentoInfo mi = Momentos[Etapa.Hitos[0].Momento];
			if(mi.Columna.x + lastDelta.x > 11) {
				wentBeyondLeft = true;
			} else {
				wentBeyondLeft = false;
			}
			
			mi = Momentos[Etapa.Hitos[Etapa.Hitos.Count-1].Momento];
			float rx = mi.Columna.x;
			float rwidth = mi.Columna.width;
			if(rx + rwidth + lastDelta.x < ((Screen.width/GUIMatrix.scale) - 1) && !wentBeyondLeft) {
				wentBeyondRight = true;
			} else {
				wentBeyondRight = false;
			}
			
			Rect r;

			for(int i = 1; i <= Momentos.Count; i++) {
				r = Momentos[i].Columna;
				r.x += lastDelta.x;
				Momentos[i].Columna = r;	
			}
		}
	}
	
	private void UpdateMouse() {
		if(Input.GetMouseButtonDown(0)) {

			wentBeyondRight = wentBeyondLeft = scrollingVertical = scrollingHorizontal = false;
			lerpPosition = 0;

			lastPos = startPos = Input.mousePosition;

			return;
		}
		// A drag's flags last through its release frame, so OnGUI ignores the release over a milestone.
		if(Input.GetMouseButtonUp(0)) {
			lastDelta = Vector3.zero;
		} else if(!Input.GetMouseButton(0)) {
			scrollingVertical = scrollingHorizontal = false;
			currentClicked = 0;
		}
		
		if(Input.GetMouseButton(0)) {
			if(scrollingHorizontal || scrollingVertical) {
				lastDelta = (Input.mousePosition - lastPos) / GUIMatrix.scale;
				lastPos = Input.mousePosition;
				return;
			}
			// Horizontal movement past 20 pixels starts a horizontal drag; otherwise vertical
			// movement starts a vertical drag only if the press began inside a column.
			if(Mathf.Abs(Input.mousePosition.x - startPos.x) > minDelta) {
				scrollingHorizontal = true;
				return;
			}
			
			if(Mathf.Abs(Input.mousePosition.y - startPos.y) > minDelta) {
				// Screen y grows upward and GUI y downward, so the press point is flipped and
				// divided by the GUI scale before the columns are tested.
				Vector2 v = new Vector2(startPos.x, Screen.height - startPos.y) / GUIMatrix.scale;
				for(int i = 1; i <= Momentos.Count; i++) {
					if(Momentos[i].Columna.Contains(v)) {
						scrollingVertical = true;
						currentClicked = i;
						break;
					}
				}
			}
			lastDelta = (Input.mousePosition - lastPos) / GUIMatrix.scale;
			lastPos = Input.mousePosition;
		}
	}
	
	private void UpdateTouch() {
		if(Input.touches.Length == 0) {
			return;
		}
		
		Touch t = Input.GetTouch(0);
		
		switch(t.phase) {
		case TouchPhase.Began:
			scrollingHorizontal = scrollingVertical = wentBeyondLeft = wentBeyondRight = false;
			lerpPosition = 0;
			startPos = lastPos = t.position;
			break;
		case TouchPhase.Ended:
			scrollingVertical = scrollingHorizontal = false;
			currentClicked = 0;
			break;
		case TouchPhase.Moved:
			if(scrollingHorizontal || scrollingVertical) {
				lastDelta = new Vector3(t.position.x, t.position.y, 0) - lastPos;
				lastPos = t.position;
				return;
			}
			
			if(Mathf.Abs(t.position.x - startPos.x) > minDelta) {
				scrollingHorizontal = true;
				return;
			}
			
			if(Mathf.Abs(t.position.y - startPos.y) > minDelta) {
				Vector2 v = new Vector2(startPos.x, Screen.height - startPos.y) * GUIMatrix.scale;
				for(int i = 1; i <= Momentos.Count; i++) {
					if(Momentos[i].Columna.Contains(v)) {
						scrollingVertical = true;
						currentClicked = i;
						break;
					}
				}
			}
			lastDelta = new Vector3(t.position.x, t.position.y, 0) - lastPos;
			lastPos = new Vector3(t.position.x, t.position.y, 0);
			break;
		}
	}
	
	void OnGUI() {

		GUI.matrix = GUIMatrix.matrix;
		GUI.skin = skin;
		float matrixRatio = GUIMatrix.scale;
		Rect r;
		
		List<BtnPress> HitosClickeables = new List<BtnPress>();

		foreach(MomentoInfo momento in Momentos.Values) {

			
			// Skips columns more than 85% past the left edge or starting beyond the right edge.
			if((momento.Columna.x < -momento.Columna.width*.85) || (momento.Columna.x > Screen.width / matrixRatio)) {
				continue;
			}

			r = momento.Columna;

			GUILayout.BeginArea(r, string.Empty);

				GUILayout.BeginVertical(skin.GetStyle("Columnas"));

					GUILayout.ExpandHeight(true);

					foreach(HitosInfo Hito in momento.Hitos) {
						// Type 9 milestones draw as headings; every other type is a button whose
						// press is collected.
						switch(Hito.IdTipoHito) {
							case 9:
								Label(Hito);
								break;

							default:
								HitosClickeables.Add(Boton(Hito));
								break;
						}
					}

				GUILayout.EndVertical();

			GUILayout.EndArea();
		}

		foreach(BtnPress bp in HitosClickeables) {
			// Clicks are handled after all columns are drawn, and only when the press was not part
			// of a drag.
			if(( bp.presseda || bp.pressedb ) && !scrollingVertical && !scrollingHorizontal) {
				buttonClick(bp);
			}
		}
	}
	
	void buttonClick(BtnPress clicked) {
		// A milestone without content plays no sound and opens nothing.
		if(clicked.HitoAsociado.TieneContenido){
			if(AppController.soundsActive)
				audio.Play();

			ShowHito(clicked.HitoAsociado,false);
		}
	}
	
	BtnPress Boton(HitosInfo Hito) {
		BtnPress bp = new BtnPress();
		
		bp.HitoAsociado = Hito;
		
		string style = "Tipo-" + Hito.IdTipoHito;
		if(!Hito.TieneContenido)
			style += "-empty";
		
		int tamTitulo = 10;

		int tamTexto = 18 + AppController.fontIndex * multiplicador;
		
		// Lower relevance gives a larger title: 1 gives 36, 2 gives 28, 3 gives 22 and any other
		// value 10, with fontIndex*multiplicador added to the first three.
		switch(Hito.Relevancia) {
			case 3:
				tamTitulo = 22 + AppController.fontIndex * multiplicador;
				break;
			case 2:
				tamTitulo = 28 + AppController.fontIndex * multiplicador;
				break;
			case 1:
				tamTitulo = 36 + AppController.fontIndex * multiplicador;
				break;
		}


		GUILayout.BeginHorizontal(skin.GetStyle(style));
			
			GUILayout.BeginVertical();

			GUIStyle gs = skin.GetStyle("Clean");
			// Changes the skin's shared Clean style in place so it takes this milestone style's
			// text colour.
			gs.normal.textColor = skin.GetStyle(style).normal.textColor;

			bp.presseda = GUILayout.Button("<size=" + tamTitulo + "><b>" + Hito.Titulo + "</b></size>", gs);
			if(Hito.Texto != string.Empty)
				bp.pressedb = GUILayout.Button("<size=" + tamTexto + "><b>" + Hito.Texto + "</b></size>", gs);
			
			GUILayout.EndVertical();
			
			if(Hito.Ejercicio) {
				GUILayout.Box(txLapiz, "Lapiz");
			}

		GUILayout.EndHorizontal();
		
		return bp;
	}

	
	void Label(HitosInfo Hito) {
		
		int tamTexto = 36 + AppController.fontIndex * multiplicador;

		GUILayout.Label("<size=" + tamTexto + ">" + Hito.Titulo + "</size>", skin.GetStyle("Titulo-2"));
	}

	
	
	public void ShowHito(HitosInfo hito, bool showEjercicio) {		
		//Stop showing the ejercicio
		if(hito == null && !showEjercicio) {
			reader.ejercicio = false;
			showingEjercicio = false;
			return;
		}
		
		showingPapiro = true;
		
		//Asignar valores que se incoporan en el visualizador
		reader.ejercicio = showingEjercicio = showEjercicio;
		reader.hito = hito;
		gameObject.SetActive(false);
		
	}
	
	private void ShowEjercicioExt() {
		//Comprobar si el Hito cargado de la variable externa es correcto
		HitosInfo thisHito = Etapa.Hitos.DefaultIfEmpty(null).SingleOrDefault(h => h != null && h.IdHito == loadEjercicio);
		if(thisHito != null) {
			ShowHito(thisHito, true);
		}
	}
	
	public void ShowEjercicio() {
		reader.ejercicio = showingEjercicio = true;
	}
	
	public void BackFromEjercicio(){
		ShowHito(null, false);
	}
	
	public void BackFromHito() {
		showingPapiro = false;
		readerGo.SetActive(false);
		transform.gameObject.SetActive(true);
	}

	public void RedrawInterface(){
		// After a font change, redraws the reader while a milestone is open and otherwise rebuilds
		// the columns at the new width.
		if(showingPapiro){
			reader.RedrawHito();
		}
		else
		{
			InitHitos();
		}

	}
}
