/*
 * Drives the menu header: it shows coins, the player name and the avatar read from GameConstants,
 * saves the name typed into the input field, and turns button clicks into menu prefabs, a scene
 * reload or ad-controller states. Start loads the selected team into ControllerScript, fills the
 * labels and starts the background music. Other actions call updateCoins after changing coins or
 * the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderMenuListener : MonoBehaviour {
	public Text coinsLabel, playerName;
	int playerAvatarNumber;
	public Image PlayerAvatar;
	public GameObject destinationCoins;
	public GameObject OriginCoin;
	public GameObject OriginCoin2;
	public static HeaderMenuListener Share;
	public InputField mainInputField;
	public GameObject Stage;
	public GameObject StageDisabledObjects;
	public GameObject[] ringsRigged;
	void Awake(){
		// Other scripts reach the header through Share, the header on screen. The home button's
		// reloaded boot scene brings a second header, which goes with its duplicate camera: the
		// header on screen keeps Share and takes that scene's ring.
		if (Share != null) {
			Share.Stage = Stage;
			Share.StageDisabledObjects = StageDisabledObjects;
			Share.ringsRigged = ringsRigged;
			return;
		}
		Share = this;
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// The saved team has to be loaded before it is copied into ControllerScript.team1.
		GameConstants.loadMySelectedTeam ();
		ControllerScript.team1 = GameConstants.mySelectedTeam;
		updateCoins ();
		coinsLabel.text = "" + GameConstants.getCoins();
		mainInputField.text = GameConstants.getPlayerName ();
		BackgroundMusicController.instance.GetComponent<AudioSource> ().clip = BackgroundMusicController.instance.BMSound;
		BackgroundMusicController.instance.play ();
		ChangeAvatar ();

	}

	void Update (){
				
	}

	public void LockInput (InputField input ){
		// A non-empty name is saved and written out at once with PlayerPrefs.Save, while an empty
		// one becomes "You" in both the preferences and the field.
		if (input.text.Length > 0 && input.text != string.Empty) {
			PlayerPrefs.SetString ("playerName", input.text);
			PlayerPrefs.Save ();
			Debug.Log ("Text has been entered");
			Debug.Log ("temp player name" + input.text);
		} else if (input.text == string.Empty) {
			Debug.Log ("Main Input Empty");
			PlayerPrefs.SetString ("playerName", "You");
			input.text = "You";
		}
		// The versus menu may not exist yet, so its name label is refreshed only when it does.
		if (VersusMenuListener.Share != null) {
			VersusMenuListener.Share.player1Name.text = GameConstants.getPlayerName ();

		}
	}
	public void ChangeAvatar(){
		// Avatar sprites are numbered from the player index minus 16, so current player 17 loads
		// CharacterAvatar/1.
		playerAvatarNumber = GameConstants.getCurrentPlayer () - 16;
		Debug.Log ("number issss " + playerAvatarNumber);
		PlayerAvatar.sprite = Resources.Load<Sprite> ("CharacterAvatar/" + playerAvatarNumber);	
	}
	public void updateCoins(){

		// The label pops up from scale zero with a bounce, and ignoretimescale keeps it animating
		// while the game is paused.
		iTween.ScaleFrom(coinsLabel.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "Time", 0.6f, "ignoretimescale", true, "EaseType", "easeOutBounce"));
		iTween.ScaleTo(coinsLabel.gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "Time", 0.2f, "ignoretimescale", true, "EaseType", "easeOutBounce", "delay", 0.05f));
		coinsLabel.text = "" + GameConstants.getCoins();
		playerName.text = GameConstants.getPlayerName () + "";
		// Copies the shown name into the current character's UFE config so that fights use it.
		UFE.config.characters [GameConstants.getCurrentPlayer ()].characterName = playerName.text;
	}
	public void settingsButtonClicked () {
			Instantiate (Resources.Load ("SubMenus/SettingsMenu"));
	}
	public void addCoinsButtonClicked(){
		// Each click adds exactly 100 coins and refreshes the label.
		GameConstants.updateCoins (GameConstants.getCoins () + 100);
		updateCoins ();
	}
	public void updateProfileButtonClicked(){
		Instantiate (Resources.Load ("Menus/PlayerSelectionMenu"));
	}
	public void homeButtonClicked(){
		// Home does nothing while characters are loading or in the post-custom player menu.
		if (MenuManager.state != MenuManager.MenuState.LOADING_CHARACTERS && MenuManager.state != MenuManager.MenuState.PLAYER_POSTCUSTOM_MENU) {
			MenuManager.state = MenuManager.MenuState.MAIN_MENU;
			ControllerScript.LoadMainMenuScene ();
		}
	}
	public void enableHomeButton(){
	}
	public void disableHomeButton(){
	}
	public void enableSettingButton(){
	}
	public void disableSettingButton(){
	}
	public void moreGamesButtonClicked(){
		GameObject UI = GameObject.FindGameObjectWithTag ("UI");
		if (UI != null) {
			// The ad state is set first because ChangeState acts on the current state, and nothing
			// happens when no object is tagged UI.
			AdConstants.currentState = AdConstants.States.OnMoreGames;
			GameObject.FindGameObjectWithTag ("UI").GetComponent<AdController> ().ChangeState ();
		}

	}
	public void WatchVideoAdsClicked(){
		GameObject UI = GameObject.FindGameObjectWithTag ("UI");
		if (UI != null) {
			AdConstants.currentState = AdConstants.States.OnRewarded;
			GameObject.FindGameObjectWithTag ("UI").GetComponent<AdController> ().ChangeState ();
		}

	}
}
