/*
 * Runs the top bar: menu, home, back, font size, music and share buttons. Each frame it checks
 * whether the reader is visible to show the back button and lay the buttons out again. Buttons are
 * placed left to right from the active children, except the child named 8-btnShare. The share
 * label and the share action both choose between app, etapa, hito and exercise from whether
 * iTimeline and iReader are active.
 */
using UnityEngine;
using System.Xml.Serialization;

public class iTopbar : MonoBehaviour {
    /// <summary>
    /// Set in Start and cleared in OnDestroy; iReader.ShowEjercicio calls through it.
    /// </summary>
    public static iTopbar instance;

    public MainMenuHome menu;
    public GameObject btnTrack;
    public GameObject btnBack;
    public GameObject ejerciciosMenu;
    public UILabel labelShare;

    /// <summary>
    /// Only ever assigned false here, so the check in Update passes on every frame the reader is
    /// active and on none while it is hidden.
    /// </summary>
    private bool prevValue;

    /// <summary>
    /// When music is on, the track button shows the current song icon; otherwise it is hidden
    /// before the first layout.
    /// </summary>
    public void Start() {
        instance = this;
        if(AppController.musicActive)
            ChangeTrackIcon();
        else
            btnTrack.SetActive(false);

        RepositionButtons();
        AppController.OnLangChanged += UpdateShareLabel;
    }
    public void OnDestroy() {
        instance = null;
        AppController.OnLangChanged -= UpdateShareLabel;
    }

    public void Update() {
        if(iReader.instance.gameObject.activeSelf != prevValue) {
            btnBack.SetActive(true);
            RepositionButtons();
            prevValue = !iReader.instance.gameObject.activeSelf;
        }
    }

    public void MenuClick() {
        menu.ShowMenu();
    }
    public void HomeClick() {
        Application.LoadLevel("lvl_00");
    }
    /// <summary>
    /// The first back leaves exercise text and the reader rebuilds with the main text; the next
    /// back hides the reader, shows the timeline and hides the back button. The share label is
    /// refreshed either way.
    /// </summary>
    public void BackClick() {
        if(iReader.instance.gameObject.activeSelf) {
            if(iReader.instance.ejercicio) iReader.instance.ejercicio = false;
            else {
                iReader.instance.gameObject.SetActive(false);
                iTimeline.instance.Show ();
                btnBack.SetActive(false);
                prevValue = false;
                RepositionButtons();
            }
        }

        UpdateShareLabel ();
    }
    /// <summary>
    /// Picks lectio for exercise text in a visible reader, hito for a visible reader, and etapa
    /// when there is no reader or it is hidden.
    /// </summary>
    public void UpdateShareLabel() {
        if(iReader.instance != null) {
            if (iReader.instance.gameObject.activeSelf && iReader.instance.ejercicio) {
                labelShare.text = Localization.Get ("fb_share_lectio");
                return;
            }
            if(iReader.instance.gameObject.activeSelf) {
                labelShare.text = Localization.Get ("fb_share_hito");
                return;
            }
        }
        if (iReader.instance == null || !iReader.instance.gameObject.activeSelf)
            labelShare.text = Localization.Get ("fb_share_etapa");
    }

    /// <summary>
    /// Only changes fontIndex, with no limit here; iReader adds it to each base font size.
    /// </summary>
    public void IncreaseSize() {
        AppController.fontIndex ++;
    }
    public void DecreaseSize() {
        AppController.fontIndex --;
    }
    
    public void ToggleMusic() {
        AppController.TurnMusic();
        btnTrack.SetActive(AppController.musicActive);
        if(AppController.musicActive)
            ChangeTrackIcon();
        RepositionButtons();
    }
    public void ChangeTrack() {
        // songIndex steps 0 to 3 and wraps from 3 back to 0, so the icon runs IcoMusica1 to
        // IcoMusica4.
        int songIndex = ++AppController.songIndex;
        if (songIndex > 3) AppController.songIndex = 0;
        GameObject.Find("MusicHolder").SendMessage("ChangeSong");
        ChangeTrackIcon();
    }

    public void ShowEjercicios() {
        ejerciciosMenu.SetActive(!ejerciciosMenu.activeSelf);
    }

    /// <summary>
    /// Nothing shown shares the app, the timeline alone shares the etapa, and a visible reader
    /// shares the hito or its lectio depending on ejercicio; it returns early if either singleton
    /// is missing.
    /// </summary>
    public void Share()
    {
        if (iTimeline.instance == null || iReader.instance == null)
            return;
        bool etapa = iTimeline.instance.gameObject.activeSelf;
        bool hito = iReader.instance.gameObject.activeSelf;

        if (!etapa && !hito)
            FacebookManager.instance.ShareApp();
        else if (etapa && !hito)
            FacebookManager.instance.ShareEtapa();
        else if (hito && !iReader.instance.ejercicio)
            FacebookManager.instance.ShareHito(iReader.instance.hito);
        else if (hito && iReader.instance.ejercicio)
            FacebookManager.instance.ShareLectio(iReader.instance.hito);
    }

    private void ChangeTrackIcon() {
        UISprite trackIcon = btnTrack.transform.GetChild(0).gameObject.GetComponent<UISprite>();
        trackIcon.spriteName = ("IcoMusica" + (AppController.songIndex + 1));
    }

    /// <summary>
    /// Each active child except 8-btnShare is placed at 80 times its order among them, so the third
    /// lands at x 160 and hidden buttons leave no gap.
    /// </summary>
    private void RepositionButtons() {
        float pos = 0;
        foreach(Transform buttonTransform in transform)
            if(buttonTransform.gameObject.activeSelf && buttonTransform.gameObject.name != "8-btnShare")
                buttonTransform.localPosition = new Vector3 (80 * pos++, 0, 0);
    }
}
