/*
 * Opens a store page built from androidURL when OnClick is called.
 */
using UnityEngine;

public class OpenUrlOnButtonClick : MonoBehaviour {
	public string  appleId;
	public string androidURL;
	
	void OnClick(){
		
		Application.OpenURL("https://play.google.com/store/apps/details?id="+androidURL);
	}
}
