/*
 * Draws the top toolbar on every GUI pass: menu, home, a back button while a milestone's papiro
 * view is open, font size, music toggle and song buttons. Outside the papiro view it then draws a
 * header with the active stage's sphere, name and date range. It reads and changes shared state on
 * AppController and on the LoadTimelineData component that Start finds by name, and it asks that
 * component to redraw after each font change.
 */
using UnityEngine;
using Dorvavan;



public class GuiHolder : MonoBehaviour {

	public GUISkin options;  
	EtapasInfo Etapa;

	public Texture2D[] IconosMusica;

	public Texture2D MenuButton;
	public Texture2D HomeButton;
	public Texture2D BackButton;

	public Texture2D AmpliarFuenteButton;
	public Texture2D ReducirFuenteButton;

	public Texture2D MusicOn;
	public Texture2D MusicOff;



	LoadTimelineData tldata;

	void Awake () {	}

	void Start () {
		GameObject tl = GameObject.Find("TimelineLoad");

		// tldata is set only here, so OnGUI needs an object named TimelineLoad to exist when Start
		// runs.
		tldata = tl.GetComponent<LoadTimelineData>();
	}


	void OnGUI () {
		GUI.depth = 0;
		GUI.skin = options;
		GUI.matrix = GUIMatrix.matrix;

		options.box.fixedWidth = Mathf.RoundToInt(Screen.width / GUIMatrix.scale);

		string fontSize = "54";


		
		GUIStyle menuButton = options.GetStyle("MenuButton");

		// Narrower screens get smaller header text and side padding of 20: a width of 1024 gives
		// 38, 800 gives 36, and anything wider than 1024 keeps 54.
		if(Screen.width > 800 && Screen.width <= 1024) {
			fontSize = "38";
			menuButton.padding.left = menuButton.padding.right = 20;
		} if(Screen.width <= 800) {
			fontSize = "36";
			menuButton.padding.left = menuButton.padding.right = 20;
		}


		GUILayout.BeginHorizontal("box");

			if (GUILayout.Button(MenuButton, menuButton)) {

				if(AppController.soundsActive)
					audio.Play();

				GameObject.Find("HomeUI").GetComponent<MainMenuHome>().SendMessage("ShowMenu");
			}

			if (GUILayout.Button(HomeButton, menuButton)) {

				if(AppController.soundsActive)
					audio.Play();
					
				Application.LoadLevel("lvl_00");
				// Returning ends this pass as soon as the scene load is requested.
				return;
			}
			

			//Solo en vista Papiro
			if (tldata.showingPapiro){
				if (GUILayout.Button(BackButton, menuButton)) {

					if(AppController.soundsActive)
						audio.Play();

					// Inside an exercise, back only closes the exercise; otherwise it closes the
					// milestone and brings the timeline back.
					if(tldata.showingPapiro && !tldata.showingEjercicio)
						{
							tldata.showingPapiro = false;
							tldata.BackFromHito();
						}
					else if (tldata.showingEjercicio)
					{
						tldata.BackFromEjercicio();
					}
					return;
				}
			}

			if (GUILayout.Button(AmpliarFuenteButton, menuButton)) {

				if(AppController.soundsActive)
					audio.Play();

				// fontIndex stays between 0 and 7.
				if(AppController.fontIndex < 7){
					AppController.fontIndex ++;
					tldata.RedrawInterface();
				}
			}

			if (GUILayout.Button(ReducirFuenteButton, menuButton)) {

				if(AppController.soundsActive)
					audio.Play();

				if(AppController.fontIndex >= 1){
					AppController.fontIndex --;
					tldata.RedrawInterface();
				}
			}

			if (GUILayout.Button(AppController.musicActive ? MusicOn : MusicOff, menuButton)) {
				AppController.TurnMusic();
			}
			
			if(AppController.musicActive){
				if (GUILayout.Button(IconosMusica[AppController.songIndex], menuButton)) {

					// songIndex cycles through 0 to 3 and wraps from 3 back to 0.
					AppController.songIndex = AppController.songIndex + 1;
					if (AppController.songIndex > 3)
						AppController.songIndex = 0;

					GameObject.Find("MusicHolder").SendMessage("ChangeSong");
				}
			}

		

		GUILayout.EndHorizontal();

		if(tldata.showingPapiro)
				return;

		Etapa = AppController.GetActiveEtapa();
		
		
		GUI.skin.GetStyle("Vidrio").fixedWidth = Screen.width / GUIMatrix.scale;
		GUILayout.BeginHorizontal("Vidrio");
		
			GUILayout.Box(string.Empty,"Esfera" + Etapa.IdEtapa);
			GUILayout.Box("<size=" + fontSize + ">" + Etapa.Etapa + "</size>" + " <size=28><color=#999999FF>" + Etapa.Desde + " a " + Etapa.Hasta + " </color></size>", "Titulo");

		GUILayout.EndHorizontal();

	}
}
