/*
 * On Awake, loads the opponent prefab named after ControllerScript.team2, parents it here with a
 * fixed scale and offset, then asks this object to play its idle animation.
 */
using UnityEngine;

public class EnemyInstantiationScript : MonoBehaviour {
	
	void Awake () {
		
		GameObject enemy = Instantiate(Resources.Load("Prefabs/Opponents/Opponent_" + ControllerScript.team2)) as GameObject;
		enemy.name = "mixamorig:Hips";
		enemy.transform.parent = gameObject.transform;
		enemy.transform.localScale = new Vector3(0.8372937f, 0.8372937f, 0.8372937f);
		enemy.transform.localPosition = new Vector3(0, 1.142179f, 0);
		enemy.transform.eulerAngles = new Vector3(0, 0.0001f, 0);
			
		
		gameObject.SendMessage("playIdleAnimation");	
	}
}
