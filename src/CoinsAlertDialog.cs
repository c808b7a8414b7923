/*
 * Dialog showing how many coins are missing; its buttons close it, open a rewarded video or switch
 * to more games, the last two through the AdController on the object tagged UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsAlertDialog : MonoBehaviour {
	/// <summary>
	/// Set by whoever opens the dialog, e.g. a cost of 50 with 30 coins held gives 20; Start copies
	/// it into the label.
	/// </summary>
	public static int requiredCoins;
	public Text requiredCoinsLabel;

	void Start()
	{
		requiredCoinsLabel.text = string.Empty + requiredCoins;
	}

	void Update()
	{
	}

	public void WatchVideoAdsClicked()
	{
		AnalyticsManager.Instance.rewarded_watch(AnalyticsManager.rewardedstate.FREE_COINS,-1, -1);
		GameObject ui = GameObject.FindGameObjectWithTag ("UI");
		if (ui != null){
			AdConstants.currentState = AdConstants.States.OnRewarded;
			GameObject.FindGameObjectWithTag ("UI").GetComponent<AdController> ().ChangeState ();
		}
		Destroy(transform.root.gameObject);
	}

	public void exitButton()
	{
		Destroy(transform.root.gameObject);
	}

	public void MoreGamesButtonClicked()
	{
		AnalyticsManager.Instance.moregames();
		GameObject ui = GameObject.FindGameObjectWithTag ("UI");
		if (ui != null){
			AdConstants.currentState = AdConstants.States.OnMoreGames;
			ui.GetComponent<AdController> ().ChangeState ();
		}
	}

}
