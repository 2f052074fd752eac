/*
 * A coroutine-based connectivity probe. isConnected sets connected to false at once when the
 * device reports no reachability. Otherwise it waits for GetHtmlFromUri to fetch a fixed address
 * and sets connected only when the trimmed reply is exactly OK. The flag is meaningful only after
 * the coroutine finishes.
 */
using UnityEngine;
using System.Collections;
 
public class CheckInternetConenction : MonoBehaviour
{
	private string result;
	
	// Checks if internet is working
	// ---------------------
	public bool connected; // bool that can be used around the game...
	private string url = "http://www.status-check.example/testservicios/abs/";
	public IEnumerator isConnected() //public function
	{ 
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			connected = false; 
			yield break;
		}
		
		yield return StartCoroutine(GetHtmlFromUri());
		
		Debug.Log (result);
		
		if(result == "OK") 
			connected = true;
		else 
			connected = false;
	} 
			
	public IEnumerator GetHtmlFromUri() 
	{
		WWW req = new WWW(this.url);
		
		yield return req;
		if (req.error != null)
		{
		    // A request error leaves result empty, which isConnected treats as not connected.
		    result = string.Empty;
		}
		else
		{
			result = req.text.Trim();
		}
		req.Dispose();
	}
}
