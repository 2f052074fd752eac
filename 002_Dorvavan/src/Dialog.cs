/*
 * Creates a modal dialog from a prefab. OK_CANCEL uses Dialog/Dialog and any other value uses
 * Dialog/Dialog-Aceptar. The instance is parented under DialogHolder with unit scale and zero
 * local position, so it sits at the holder's origin. Its DialogListener receives the title,
 * message and optional callback, and the new window is returned to the caller.
 */
using UnityEngine;


public static class Dialog {

	//
	// Types
	//

	public enum buttons_types {
		OK,
		OK_CANCEL
	}
	
	public enum result {
		OK,
		CANCEL
	}

	public delegate void CallbackDialog(result result);

	//
	// Entry
	//

	public static GameObject Create(string Title, string Message, buttons_types buttons, CallbackDialog callback = null ) {

		Debug.Log("Creating dialog.");

		string dialogType;
		if(buttons == buttons_types.OK_CANCEL) {
			dialogType = "Dialog/Dialog";
		}else {
			dialogType = "Dialog/Dialog-Aceptar";
		}

		GameObject Window 	= Object.Instantiate( Resources.Load(dialogType) ) as GameObject;
		GameObject Parent 	= GameObject.Find("DialogHolder");
		
		// Configure
		Window.transform.parent 	 	= Parent.transform;
		Window.transform.localScale 	= Vector3.one;
		Window.transform.localPosition 	= Vector3.zero;
		
		// Initialize
		DialogListener script 	= Window.GetComponent<DialogListener>();
		script.callback 		= callback;
		script.title			= Title;
		script.text 			= Message;
		
		return Window;

	}

}
