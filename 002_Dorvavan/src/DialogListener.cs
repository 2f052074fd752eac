/*
 * Backs a dialog: Awake finds the text and title labels, which must happen before either property
 * is set. Each button reports OK or CANCEL to the optional callback, then destroys the dialog.
 */
using UnityEngine;

public class DialogListener : MonoBehaviour
{
	private bool dirty = false;
	private UILabel _lblTitle;
	private UILabel _lblText;
	public Dialog.CallbackDialog callback;

	public string text{ get {return _lblText.text; } set 
		{
			_lblText.text = value;
			dirty = true;
		} 
	}
	public string title{ get {return _lblTitle.text; } set 
		{
			_lblTitle.text = value;
			dirty = true;
		} 
	}
	public void Awake()
	{
		_lblText = transform.Find("ScrollView/Texto").GetComponent<UILabel>(); 
		_lblTitle = transform.Find("Panel-Dialog/Titulo").GetComponent<UILabel>();
	}
	
	public void aceptarClick()
	{
		if(callback != null)
		{	callback(Dialog.result.OK);
		}
		Destroy (this.gameObject);
	}
	
	public void cancelarClick()
	{
		if(callback != null)
		{
			callback(Dialog.result.CANCEL);
		}
		Destroy (this.gameObject);
	}
	public void Update()
	{
		// The collider is added at most once per frame, however many times text or title were set.
		if  ( dirty )
		{
			NGUITools.AddWidgetCollider(_lblText.gameObject);
			dirty = false;
		}
		
	}
	
}
