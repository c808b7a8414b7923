/*
 * Shows the end of an infinite run. On start it counts one more match played and one more lost,
 * switches ads to the game-over state, pays and displays coins for the wins, refreshes the header
 * and hides the control buttons. The OK button ends the game and removes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteEndDialog : MonoBehaviour {
   
	public GameObject coins;
	public GameObject victories;

	// Use this for initialization
	void Start () {
		
		// Each counter is read from storage, raised by one, then written back and kept in the
		// shared field.
		GameConstants.TotalMatches = GameConstants.getTotalMatches() + 1;
		GameConstants.setTotalMatches(GameConstants.TotalMatches);
		GameConstants.MatchesLost = GameConstants.getMatchesLost ()+1;
		GameConstants.setMatchesLost (GameConstants.MatchesLost);

		if (GameObject.FindGameObjectWithTag("UI") != null) {
			AdConstants.currentState = AdConstants.States.OnGameOver;
			GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
		}

		victories.GetComponent<Text> ().text = GameConstants.Totalwins.ToString();
		// Each win is worth 20 coins, so 7 wins shows and pays 140.
		coins.GetComponent<Text> ().text =  (GameConstants.Totalwins * 20).ToString();
		GameConstants.updateCoins (GameConstants.getCoins () + GameConstants.Totalwins * 20);
		HeaderMenuListener.Share.updateCoins ();

        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            GameConstants.CFButtons = GameObject.FindGameObjectWithTag("GameController");
            GameConstants.CFButtons.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

	public void OnOKButtonClick(){
		ControlsScript.Share.EndGame ();
		Destroy(transform.root.gameObject);
	}
}
