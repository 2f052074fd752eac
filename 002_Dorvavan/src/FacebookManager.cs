/*
 * Sharing and loading-indicator handling for Facebook. Start registers the component as the static
 * instance, attaches a CheckInternetConenction probe to the same object and hides the indicator.
 * The share methods build a link to the app site carrying the stage, hito id and ejercicio flag,
 * URL-escape it and open the Facebook sharer page with it, leaving full screen first. After each
 * scene load the indicator is looked up again by the name LoadingFb and hidden.
 */
using UnityEngine;
using Dorvavan;

public class FacebookManager : MonoBehaviour
{
	public CheckInternetConenction check
	{ get; private set; }
	public static FacebookManager instance
	{ get; private set; }
	
    public void Start()
    {
        instance = this;
		check = gameObject.AddComponent<CheckInternetConenction>();
		
		NGUITools.SetActive(LoadingIndicator, false);
    } // Start()
	
	private bool ShowLoader = false;
	private bool callbackCalled = false;
	public GameObject LoadingIndicator;

	public void ShareApp() {
		ShareUrl("http://www.timeline-app.example/share/");
	}

	public void ShareEtapa() {
		ShareUrl("http://www.timeline-app.example/share/?etapa=" + AppController.activeEtapaId);
	}
	
	public void ShareHito(HitosInfo Hito) {
		ShareUrl("http://www.timeline-app.example/share/?etapa=" + Hito.IdEtapa + "&idHito=" + Hito.IdHito + "&ejercicio=false");
	}

	public void ShareLectio(HitosInfo Hito) {
		// Differs from ShareHito only in sending ejercicio=true.
		ShareUrl("http://www.timeline-app.example/share/?etapa=" + Hito.IdEtapa + "&idHito=" + Hito.IdHito + "&ejercicio=true");
	}

	public void ShareUrl(string url) {
		// Escaped so the link's own query string survives as the single u parameter of the sharer
		// URL.
		var escapedURL = WWW.EscapeURL(url);
		Screen.fullScreen = false;

		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + escapedURL);
	}

	public void OnLevelWasLoaded(int i) {

		LoadingIndicator = GameObject.Find("LoadingFb");
		
		NGUITools.SetActive(LoadingIndicator, false);

	}

	private string lastSender;
	private HitosInfo lastSenderData;
	private string lastDeepLink;
}
