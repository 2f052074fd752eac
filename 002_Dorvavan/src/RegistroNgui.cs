/*
 * Drives a login panel. Login and forgot-password clicks each start a coroutine that posts the
 * email field to a web service, shows the loading object while waiting and reads flags from the
 * XML reply. A successful login saves the logged-in state, activates itemsToReEnable and hides
 * this panel. Awake does the same when the user is already logged in. Every other outcome opens an
 * OK dialog with a localized message.
 */
using System.Collections;
using UnityEngine;
using System.Xml;

public class RegistroNgui : MonoBehaviour
{
	public UIInput email;
	public UIInput password;
	public GameObject loading;
	public GameObject[] itemsToReEnable;

	private string loginURL = "https://webservices.example/app/serviciousuariosweb/default.asmx/ValidarUsuarioDNN7";
	private string forgotURL = "https://webservices.example/app/serviciousuariosweb/default.asmx/RecuperarPassword";
	private string registerURL = "http://app.example/register.aspx";
	
	public void Awake()
	{
		if(AppController.isLoggedIn)
		{
			foreach ( GameObject item in itemsToReEnable )
			{
				item.SetActive(true);
			}
			NGUITools.SetActive(this.gameObject, false);
		}
	}
	
	public void ForgotPasswordClick()
	{
		StartCoroutine(SendForgotPassword());
	}

	public void RegisterClick()
	{
		Application.OpenURL(registerURL);
	}
	
	public void LoginClick()
	{
		StartCoroutine(CheckLogin());
	}

	public IEnumerator CheckLogin()
	{
		// Stops before any request when either field is empty; text made only of whitespace still
		// passes this check.
		if(email.value == string.Empty || password.value == string.Empty)
		{
			Dialog.Create(string.Empty, AppController.Lang.Strings["msg_required_fields"], Dialog.buttons_types.OK); 
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("Usuario", email.value);
		form.AddField("Password", password.value);
		
		WWW w  = new WWW(loginURL, form );
		NGUITools.SetActive(loading, true);
		yield return w;
		NGUITools.SetActive(loading, false);
		if (w.error == null)
		{
			bool Valid = false;
			bool Auth = false;
			
			XmlDocument xmlDoc = new XmlDocument();
			// With a null resolver, loading the reply fetches no external resources such as DTDs.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(w.text);
			
			// Takes the document's last top-level node as the root, which skips a leading XML
			// declaration.
			XmlNode root = xmlDoc.LastChild;
			
			foreach(XmlNode child in root.ChildNodes)
			{
				if( child.Name == "Validado" && child.InnerText == "true")
				{
					Valid = true;
				}
				if( child.Name == "Authorised" && child.InnerText == "true")
				{
					Auth = true;
				}
			}
			// Login succeeds only when both Validado and Authorised are true; a validated but
			// unauthorised account gets the activation message instead.
			if( Auth && Valid )
			{
				AppController.SaveLoggedStatus();
				foreach ( GameObject item in itemsToReEnable )
				{
					item.SetActive(true);
				}
				NGUITools.SetActive(this.gameObject, false);
				w.Dispose(); w = null;
				yield break;
			}
			else if( Valid && !Auth )
			{
				Dialog.Create(string.Empty, AppController.Lang.Strings["msg_activate_account"], Dialog.buttons_types.OK); 
				w.Dispose(); w = null;
				yield break;
			}
			// Reached when Validado is not true, whatever Authorised says.
			Dialog.Create(string.Empty, AppController.Lang.Strings["msg_no_account"], Dialog.buttons_types.OK); 
		}
		else
		{
			Dialog.Create(string.Empty, AppController.Lang.Strings["msg_error_validation"], Dialog.buttons_types.OK); 
		}
		// Every path that sent a request disposes of it before ending.
		w.Dispose(); w = null;
	}
	
	private IEnumerator SendForgotPassword()
	{
		if(email.value == string.Empty)
		{
			Dialog.Create(string.Empty, AppController.Lang.Strings["msg_incomplete_forgot"], Dialog.buttons_types.OK); 
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("UserName", email.value);
		
		WWW w  = new WWW(forgotURL, form );
		NGUITools.SetActive(loading, true);
		yield return w;
		NGUITools.SetActive(loading, false);
		if (w.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(w.text);
			
			XmlNode root = xmlDoc.LastChild;
			bool reset = false;
			
			foreach(XmlNode child in root.ChildNodes)
			{
				// The first boolean child with the text true counts as a successful reset; any
				// other reply shows the error message.
				if( child.Name == "boolean" && child.InnerText == "true")
				{
					Dialog.Create(string.Empty, AppController.Lang.Strings["msg_password_reset"], Dialog.buttons_types.OK); 
					// reset OK aqui
					reset = true;
					break;
				}
			}
			if(!reset)
				Dialog.Create(string.Empty, AppController.Lang.Strings["msg_error_forgot"], Dialog.buttons_types.OK); 
		}
		else
		{
			Dialog.Create(string.Empty, AppController.Lang.Strings["msg_error_forgot"], Dialog.buttons_types.OK); 
		}
		w.Dispose(); w = null;
	}
}
