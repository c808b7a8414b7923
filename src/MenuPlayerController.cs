using UnityEngine;

public class MenuPlayerController : MonoBehaviour {
	public GameObject player;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// Checked every frame, so the player stays hidden throughout the fight and versus menus.
		if(UFEBridgeScript.state == UFEBridgeScript.MenuState.FIGHT_MENU || UFEBridgeScript.state == UFEBridgeScript.MenuState.VERSUS_MENU){
			player.SetActive(false);
		}else{
			player.SetActive(true);
		}
	}
}
