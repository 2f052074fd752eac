/*
 * Shows the selected hito as HTML inside a scrollable panel and keeps it current. Setting hito
 * activates the reader and starts UpdateText; setting ejercicio, a font size change or a language
 * change restart it while the reader is shown. UpdateText replaces the previous prefab instance,
 * anchors and measures the new one, then calls LoadText, which loads the text resource for the
 * current language and mode, and FormatText, which expands the custom tags into markup for the
 * HTML engine. _hito, _ejercicio and autoWidth must be set before LoadText runs, since FormatText
 * reads all three.
 */
using UnityEngine;
using HTMLEngine;
using HTMLEngine.NGUI;
using Dorvavan;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;

public class iReader: MonoBehaviour {
    /// <summary>
    /// Set in Start and cleared in OnDestroy; iTopbar reads it, so it is null before Start runs and
    /// after this object is destroyed.
    /// </summary>
    public static iReader instance;

    /// <summary>
    /// html, textRect, papiro, btnEjercicio, panel and scroll are reassigned from each new htmlObj
    /// in UpdateText, so any inspector values are overwritten on the first rebuild.
    /// </summary>
    public NGUIHTML html;
    public UISprite papiro;
    public UIWidget textRect;
    public GameObject btnEjercicio;
    public GameObject htmlHolder;
    public GameObject htmlPrefab;
    public GameObject htmlObj;
    public GameObject loading;

    private HitosInfo _hito;
    private bool _ejercicio;
    /// <summary>
    /// Width of the Html widget, measured in UpdateText; it feeds maxLineWidth and the rule and
    /// image widths in FormatText, so it must be measured before LoadText.
    /// </summary>
    private int autoWidth;
    /// <summary>
    /// Last built markup; LoadText leaves it unchanged when the resource is missing, so the
    /// previous text is handed to the renderer again.
    /// </summary>
    private string formatedText;
    public UIPanel panel;
    public UIScrollView scroll;

    /// <summary>
    /// The object is activated before the coroutine starts because Unity cannot start a coroutine
    /// on an inactive GameObject.
    /// </summary>
    public HitosInfo hito {
        set {
            _hito = value;
            if(!gameObject.activeSelf) gameObject.SetActive (true);
            StartCoroutine (UpdateText ());
        }
        get {
            return _hito;
        }
    }
    /// <summary>
    /// Rebuilds only while active; when inactive the flag is just stored and the next rebuild uses
    /// it.
    /// </summary>
    public bool ejercicio {
        set {
            _ejercicio = value;
            if (gameObject.activeSelf)
                StartCoroutine (UpdateText ());
        }
        get {
            return _ejercicio;
        }
    }

    /// <summary>
    /// Takes the first child panel, then hides the reader until a hito is set; the event handlers
    /// stay subscribed while it is hidden.
    /// </summary>
    public void Start() {
        instance = this;
        panel = GetComponentInChildren<UIPanel>();
        gameObject.SetActive(false);

        AppController.OnFontSizeChanged += RedrawHito;
        AppController.OnLangChanged += LangChanged;
    }
    public void OnDestroy() {
        instance = null;
        AppController.OnFontSizeChanged -= RedrawHito;
        AppController.OnLangChanged -= LangChanged;
    }

    /// <summary>
    /// Wired to the exercise button in UpdateText; switches to the exercise text, then refreshes
    /// the top bar share label, which reads ejercicio.
    /// </summary>
    public void ShowEjercicio() {
        ejercicio = true;
        iTopbar.instance.UpdateShareLabel ();
    }

    /// <summary>
    /// Skipped while hidden or while the current panel's alpha is 0, which is the case from the
    /// moment UpdateText creates a new panel until its last step.
    /// </summary>
    public void RedrawHito() {
        if (gameObject.activeSelf && panel.alpha > 0)
            StartCoroutine (UpdateText ());
    }

    /// <summary>
    /// Each yield waits to the end of a frame, so the widget width and CompiledHeight are read one
    /// or more frames after the objects they come from were changed.
    /// </summary>
    IEnumerator UpdateText() {
        NGUITools.SetActive(loading, true);
        // The previous prefab instance is removed before a new one is added; the check uses html,
        // which is null before the first rebuild.
        if(html != null)
            DestroyImmediate(htmlObj);

        yield return new WaitForEndOfFrame ();
        yield return new WaitForEndOfFrame ();

        // A fresh instance goes under htmlHolder and stays hidden at alpha 0 until the last step
        // of this coroutine.
        htmlObj = NGUITools.AddChild(htmlHolder, htmlPrefab);
        panel = htmlObj.GetComponentInChildren<UIPanel>();
        panel.alpha = 0.0f;
        html = htmlObj.GetComponentInChildren<NGUIHTML>();
        textRect = htmlObj.transform.FindChild("Html").GetComponent<UIWidget>();
        scroll = panel.gameObject.GetComponent<UIScrollView>();

        // Anchors the panel to this object's parent: full width, bottom edge flush, top edge 70
        // units below the parent's top.
        panel.SetAnchor(gameObject.transform.parent);
        panel.leftAnchor.Set(0,0);
        panel.rightAnchor.Set(1,0);
        panel.topAnchor.Set(1,-70);
        panel.bottomAnchor.Set(0,0);
        panel.UpdateAnchors();

        // Papiro de des fondo
        papiro = htmlObj.transform.FindChild("Papiro").GetComponent<UISprite>();
        // Ejercicios Mini boton
        btnEjercicio = htmlObj.transform.FindChild("Button - Ejercicio").gameObject;
        // The click listener is added to the button of the new instance, so each rebuild wires
        // exactly one fresh button.
        btnEjercicio.GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowEjercicio));

        yield return new WaitForEndOfFrame ();

        // This width becomes maxLineWidth and the width of every rule and sized image in
        // FormatText.
        autoWidth = textRect.width;

        yield return new WaitForEndOfFrame ();

        // Inicializando engine
        HtEngine.RegisterDevice(new NGUIDevice());

        // The exercise button shows only on the main text of a hito that has an exercise, and
        // hides once ejercicio is true.
        btnEjercicio.SetActive(!ejercicio && hito.Ejercicio);

        yield return new WaitForEndOfFrame ();
        yield return new WaitForEndOfFrame ();

        html.maxLineWidth = autoWidth;

        yield return new WaitForEndOfFrame ();
        yield return new WaitForEndOfFrame ();

        // Cargando html
        LoadText();
        html.html = formatedText;

        yield return new WaitForEndOfFrame ();
        yield return new WaitForEndOfFrame ();

        // The background grows with the text: a CompiledHeight of 1000 gives a papiro height of
        // 1200.
        papiro.height = html.CompiledHeight + 200;
        scroll.UpdateScrollbars (true);

        NGUITools.SetActive(loading, false);

        // The panel is shown only after the scrollbars have been updated for the new content.
        panel.alpha = 1.0f;
    }
    /// <summary>
    /// The path is the language folder, then /hitos/, then ejercicios/ in exercise mode, then the
    /// hito id; id 5 in exercise mode gives langdir/hitos/ejercicios/5, with no extension as
    /// Resources.Load expects.
    /// </summary>
    void LoadText() {
        string path = AppController.getLangDir () + "/hitos/" + (_ejercicio ? "ejercicios/" : string.Empty) + _hito.IdHito;
        TextAsset htmlText = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if(htmlText != null)
            formatedText = FormatText(htmlText.text);
    }
    /// <summary>
    /// Wraps the text in a black base font, prepends a header in main mode, then expands the custom
    /// tags by plain string and regex replacement. Order matters: every expansion that emits b or i
    /// runs before the last step turns those into font faces.
    /// </summary>
    private string FormatText(string text) {
        // Four sizes step up from 22 to 32, each shifted by fontIndex; with fontIndex 2 they are
        // 24, 26, 30 and 34.
        int textF1 = 22 + AppController.fontIndex;
        int textF2 = 24 + AppController.fontIndex;
        int infoF = 28 + AppController.fontIndex;
        int titleF = 32 + AppController.fontIndex;

        string output = "<font color=\"#000000\" size=\"" + textF1 + "\">";

        // The header (etapa, type, title, optional subtitle, framed by two rules) appears only in
        // main text, not in exercise text.
        if (!_ejercicio) {
            // Etapa | Hito
            output += "<p><font size=\"" + textF1 + "\"><b>" + _hito.Etapa + "</b>&nbsp;&nbsp;|&nbsp;&nbsp;</font>" +
                "<font size=\"" + textF1 + "\" color=\"" + _hito.Color + "\"><b>" + _hito.Tipo + "</b></font></p>";
            // Linea
            output += "<img src=\"Lector/linea-titulo\" width=\"" + autoWidth + "\" >";
            // Titulo
            output += "<font size=\"" + titleF + "\" color=\"" + _hito.Color + "\"><b>" + _hito.Titulo + "</b></font>";
            // Subtitulo
            if (_hito.Texto != string.Empty)
                output += "<br><font size=\"" + textF2 + "\" color=" + _hito.Color + "><b>" + _hito.Texto + "</b></font>";
            // Linea
            output += "<img src=\"Lector/linea-titulo\" width=\"" + autoWidth + "\" ><br>";
        }

        // Texto
        output += text;
        // Runs before the tag expansions below, so the </p><br> pairs they insert do not get a
        // second break.
        output = output.Replace ("</p>", "</p><br>");
        // Puts a 50-wide empty spin before the text enclosed by tab, which sits in its own spin
        // closed by the end tag.
        output = output.Replace ("<tab>", "<spin width=\"50\"></spin><spin>");
        output = output.Replace ("</tab>", "</spin>");
        // Ejercicio
        output = System.Text.RegularExpressions.Regex.Replace(output, @"<img([^<>]+<img[hcm]>[^>]*)>", @"<texture$1>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        // The captured exercise number is dropped; only the localized exercise title is emitted.
        output = System.Text.RegularExpressions.Regex.Replace(output, @"<ejn>([0-9]+)</ejn>", "<p><font size=\"" + textF1 + "\"><b>" + AppController.Lang.Strings["str_exercise_title"] + "</b></font><br>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        output = output.Replace("<ejt>", "<font size=\"" + infoF + "\" color=\"" + _hito.Color + "\"><b>");
        // A closing ejt ends the colored title and adds a full-width rule and two breaks below it.
        output = output.Replace("</ejt>", "</b></font><p valign=middle><img src=\"Lector/linea-titulo\" width=\"" + autoWidth + "\" ><br><br></p>");
        // Negritas
        output = output.Replace ("<n>", "<b>&nbsp;");
        // Both ends of an n run get a non-breaking space next to the bold text.
        output = output.Replace ("</n>", "</b>&nbsp;");
        // H3
        output = output.Replace("<h3>", "<p><font size=\"" + infoF + "\"><b>");
        output = output.Replace("</h3>", "</b></font></p><br><br>");

        // H3C
        output = output.Replace("<h3c>", "<p valign=\"middle\"><img src=\"Lector/icono-papiro\"'><font size=\"" + textF2 + "\" color=\"#8d3c00\"><b>");
        // An h3c heading is a papiro icon with a brown bold label in a middle-aligned paragraph.
        output = output.Replace("</h3c>", "</b></font></p><br>");
        output = output.Replace("<h4c>", "<font size=\"" + textF1 + "\" color=#8d3c00>");
        output = output.Replace("</h4c>", "</font>");
        // H4
        output = output.Replace("<h4>", "<p><font size=\"" + textF1 + "\" color=\"#8d3c00\"><img src=\"Lector/icono-papiro\">");
        // An h4 is a brown paragraph led by the papiro icon; h4c gives the brown color without the
        // icon or paragraph.
        output = output.Replace("</h4>", "</font></p><br>");

        // H5
        output = output.Replace("<h5>", "<p valign=\"middle\"><img src=\"Lector/icono-biblia\">&nbsp;<i>");
        // An h5 is an italic paragraph led by the biblia icon.
        output = output.Replace("</h5>", "</i></p><br>");
        // Leer Biblia cambio
        output = output.Replace("<TituloLectura>", "<br><font size=\"" + textF2 + "\"><b>" + AppController.Lang.Strings["str_reading"] + ":\t\t</b></font><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        output = output.Replace("<TituloMeditacion>", "<br><font size=\"" + textF2 + "\"><b>" + AppController.Lang.Strings["str_meditation"] + ":\t\t</b></font><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        output = output.Replace("<TituloOracion>", "<br><font size=\"" + textF2 + "\"><b>" + AppController.Lang.Strings["str_prayer"] + ":\t\t\t</b></font><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        output = output.Replace("<TituloContemplacion>", "<br><font size=\"" + textF2 + "\"><b>" + AppController.Lang.Strings["str_contemplation"] + ":\t</b></font><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        output = output.Replace("<TituloAccion>", "<br><font size=\"" + textF2 + "\"><b>" + AppController.Lang.Strings["str_action"] + ":         </b></font><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        // LeerBiblia
        output = output.Replace("<icoLectura>", "<p valign=\"top\"><spin width=\"120\"><img src=\"Lector/E1_Lectura\"></spin><spin>");
        output = output.Replace("</icoLectura>", "</spin></p><br>");
        output = output.Replace("<icoMeditacion>", "<p valign=\"top\"><spin width=\"120\"><img src=\"Lector/E2_Meditacion\"></spin><spin>");
        output = output.Replace("</icoMeditacion>", "</spin></p><br>");
        output = output.Replace("<icoOracion>", "<p valign=\"top\"><spin width=\"120\"><img src=\"Lector/E3_Oracion\"></spin><spin>");
        output = output.Replace("</icoOracion>", "</spin></p><br>");
        output = output.Replace("<icoContemplacion>", "<p valign=\"top\"><spin width=\"120\"><img src=\"Lector/E4_Contemplacion\"></spin><spin>");
        output = output.Replace("</icoContemplacion>", "</spin></p><br>");
        output = output.Replace("<icoAccion>", "<p valign=\"top\"><spin width=\"120\"><img src=\"Lector/E5_Accion\"></spin><spin>");
        output = output.Replace("</icoAccion>", "</spin></p><br>");

        output = output.Replace("<leerbiblia>", "<b>&nbsp;");
        output = output.Replace("</leerbiblia>", "</b>");

        // H6
        output = output.Replace("<h6>", "<p valign=\"middle\">&nbsp;<i>");
        output = output.Replace("</h6>", "</i></p><br>");
        // imgh
        float w = autoWidth;
        // Heights are the width divided by a fixed factor; with autoWidth 640, imgh gives 640 by
        // ceil(499.84)=500, imgc 640 by 219, imgm 640 by 450.
        float h = w / 1.2804f;
        // With scale 1, each width is simply autoWidth.
        float scale = 1f;
        int width = (int)Mathf.Ceil(w*scale);
        int height = (int)Mathf.Ceil(h*scale);
        // An img tag holding one of these placeholders was already renamed to texture earlier, and
        // here the placeholder becomes its width and height attributes.
        output = output.Replace("<imgh>", "width=\"" + width + "\" height=\"" + height + "\"");
        // imgc
        h = w / 2.9257f;
        width = (int)Mathf.Ceil(w*scale);
        height = (int)Mathf.Ceil(h*scale);
        output = output.Replace("<imgc>", "width=\"" + width + "\" height=\"" + height + "\"");
        // imgm
        h = w / 1.4232f;
        width = (int)Mathf.Ceil(w*scale);
        height = (int)Mathf.Ceil(h*scale);
        output = output.Replace("<imgm>", "width=\"" + width + "\" height=\"" + height + "\"");
        // H3L
        output = output.Replace("<h3l>", "<p><font size=\"" + textF2 + "\"><b>");
        // h3l is a bold paragraph followed by a full-width single rule.
        output = output.Replace("</h3l>", "</b></font></p><br><img src=\"Lector/lineasimple\" width=\"" + autoWidth + "\" >");
        // Fin
        output += "</font>";
        // Runs last, so b and i from the input and from every expansion above become HelveticaNeue
        // faces, each closing tag becoming the matching </font>.
        output = output.Replace("<b>", "<font face=\"HelveticaNeue-Bold\">");
        output = output.Replace("</b>", "</font>");
        output = output.Replace("<i>", "<font face=\"HelveticaNeue-Obl\">");
        output = output.Replace("</i>", "</font>");

        return output;
    }

    /// <summary>
    /// Looks up the hito with the same IdHito in the active etapa and redraws with that copy; if
    /// none matches, the current hito is kept and nothing is redrawn. SingleOrDefault throws if two
    /// hitos share the id.
    /// </summary>
    private void LangChanged() {
        if(instance.gameObject.activeSelf) {
            var hit = AppController.GetActiveEtapa().Hitos.DefaultIfEmpty(null).SingleOrDefault(h => h != null && h.IdHito == _hito.IdHito);
            if(hit == null)
                return;

            _hito = hit;
            RedrawHito();
        }
    }
}
