/*
 * Sets up the versus screen before a fight. Awake picks the two enemy fighters for the current
 * game mode, rebuilds the player and enemy characters, sets enemy life points by mode and fills
 * the health and gauge bars. It then starts the menu music and shows the tutorial on a first play.
 * The buttons let the player buy health or stamina with coins, open the upgrade menu, go back to
 * the previous menu or start the warm-up before the next match.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersusMenuListener : MonoBehaviour 
{
	public Text player1Name;
	public Text PlayerPartner;
	public Text player2Name;
	public Text EnemyPartner;
	public int warmUpRand;

    public GameObject instruction;
    public GameObject TutorialImage;
    public GameObject arrow;
    public GameObject PlayButton;
	public Text instructionText;

	public Text UpdateCoinstatus ;

	/// <summary>
	/// Points to player1Character, so changes to its lifePoints show through myInfo too.
	/// </summary>
	public CharacterInfoEditor.CharacterInfo myInfo;
	public Image ownhealth,enemyHealth,ownGauge,enemyGauge,ownPartnerhealth, enemyPartnerHealth ,ownPartnerGauge, enemyPartnerGauge;
	public static VersusMenuListener Share;

	public bool updatePlayer;
	public bool updatePartner;
	public AIInstructionsSet[] AiInstruction;
	void Awake()
	{
		Share=this;
		player1Name.text = GameConstants.getPlayerName ();
		// Shows health divided by 10, the coin price that addPower charges; 1000 health shows 100.
		UpdateCoinstatus.text = (GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 10).ToString ();

		UFEBridgeScript.instance.setCameraToInitialPosition ();
		UFEBridgeScript.state = UFEBridgeScript.MenuState.VERSUS_MENU;
		Resources.UnloadUnusedAssets ();

		if (UFE.gameMode == GameMode.KnockoutMode)
		{
			// Knockout mode keeps whatever enemy indices were set before this menu opened.
			UFEBridgeScript.instance.enemyIndex=UFEBridgeScript.instance.enemyIndex;
			UFEBridgeScript.instance.enemy2Index=UFEBridgeScript.instance.enemy2Index;
		}
		else if (UFE.gameMode == GameMode.MapMode)
		{
			// The map level picks a row of OpponentsPairs, whose two columns are the two enemies;
			// levels 1 and 2 use row 31 instead, so level 5 reads row index 4 and level 2 reads
			// row index 30.
			GameConstants.Player1index=	GameConstants.MapLevelNo;
			
			if(GameConstants.MapLevelNo==1 || GameConstants.MapLevelNo==2){
				
				GameConstants.Player1index=31;
			}
			
			UFEBridgeScript.instance.enemyIndex= GameConstants.OpponentsPairs[GameConstants.Player1index-1,0];
			UFEBridgeScript.instance.enemy2Index =GameConstants.OpponentsPairs[GameConstants.Player1index-1,1];
			Debug.Log("Enemy Index:"+UFEBridgeScript.instance.enemyIndex);
		}
		else if (UFE.gameMode == GameMode.DailyChallenge)
		{
			UFEBridgeScript.instance.enemyIndex=GameConstants.getDailyEnemy();
			UFEBridgeScript.instance.enemy2Index=GameConstants.getDailyEnemyPartner();
		}
		else
		{
			// Any other mode fixes the first enemy at index 1 and leaves enemy2Index as it was.
			UFEBridgeScript.instance.enemyIndex=1;
		}


		// All three character slots are cleared before the select and instantiate calls, and the
		// lifePoints assignment after them relies on those calls setting player1Character again.
		UFE.config.player1Character=null;
		UFE.config.player2Character=null;
		UFE.config.player3Character=null;

		UFEBridgeScript.instance.selectMyPlayer ();


		UFEBridgeScript.instance.InstantiateEnemy ();
		player2Name.text = UFEBridgeScript.instance.enemyName;
		
		// The player's saved health, not the character's default, becomes the fighter's life.
		UFE.config.player1Character.lifePoints=GameConstants.getHealth (GameConstants.getCurrentPlayer ());
		GameConstants.PlayerStamina=GameConstants.getStamina (GameConstants.getCurrentPlayer ());
		
		if (UFE.gameMode == GameMode.KnockoutMode)
		{
		}

		else if (UFE.gameMode == GameMode.MapMode)
		{
		}
		
		else if (UFE.gameMode == GameMode.DailyChallenge)
		{
            if (GameObject.FindGameObjectWithTag("GameController") != null)
            {
                GameConstants.CFButtons = GameObject.FindGameObjectWithTag("GameController");
                GameConstants.CFButtons.SetActive(false);
            }
        }
		else
		{

			instructionText.text="VERSUS MENU";
		}


		myInfo=UFE.config.player1Character;
		UFE.config.player1Character=myInfo;

		// The bars are scaled to 1750 health and 70 stamina; Image.fillAmount clamps to 0..1, so
		// 875 health fills half the bar and anything from 1750 up fills all of it.
		ownhealth.fillAmount = GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 1750f;
		ownGauge.fillAmount = GameConstants.getStamina (GameConstants.getCurrentPlayer ()) / 70f;
		
		ownPartnerhealth.fillAmount = GameConstants.getHealthPartner (GameConstants.getCurrentPlayer2 ()) / 1750f;
		ownPartnerGauge.fillAmount = GameConstants.getStaminaPartner (GameConstants.getCurrentPlayer2 ()) / 70f;
		
		// Enemy life grows with progress: map level 5 gives 250 + 250 = 500, knockout match 0
		// gives 250 + 120 = 370 and match 2 gives 610, and the daily challenge fixes 1450.
		if (UFE.gameMode == GameMode.MapMode) 
		{
			UFE.config.characters[UFEBridgeScript.instance.enemyIndex].lifePoints=250+50*GameConstants.MapLevelNo;
			UFE.config.characters[UFEBridgeScript.instance.enemy2Index].lifePoints=250+50*GameConstants.MapLevelNo;
			
		}
		else if (UFE.gameMode == GameMode.KnockoutMode) 
		{
			UFE.config.characters[UFEBridgeScript.instance.enemyIndex].lifePoints=250+120*(UFEGameConstants.getKnockoutMatchNumber()+1);
			UFE.config.characters[UFEBridgeScript.instance.enemy2Index].lifePoints=250+120*(UFEGameConstants.getKnockoutMatchNumber()+1);
		}
		else if (UFE.gameMode == GameMode.DailyChallenge) 
		{
			UFE.config.characters[UFEBridgeScript.instance.enemyIndex].lifePoints=1450;
			UFE.config.characters[UFEBridgeScript.instance.enemy2Index].lifePoints=1450;
		}
		
		enemyHealth.fillAmount = UFE.config.characters[UFEBridgeScript.instance.enemyIndex].lifePoints / 1750f;
		enemyGauge.fillAmount = UFE.config.characters[UFEBridgeScript.instance.enemyIndex].maxGaugePoints / 70f;
		
		enemyPartnerHealth.fillAmount = UFE.config.characters[UFEBridgeScript.instance.enemy2Index].lifePoints / 1750f;
		enemyPartnerGauge.fillAmount = UFE.config.characters[UFEBridgeScript.instance.enemy2Index].maxGaugePoints / 70f;	
		// Switches the shared music source to the menu clip before playing it.
		BackgroundMusicController.instance.GetComponent<AudioSource>().clip=BackgroundMusicController.instance.BMSound;
		BackgroundMusicController.instance.play();

		GameConstants.SetVersus(true);

        // A saved FirstPlay of 1 shows the tutorial and moves the Play button under its image, so
        // the button renders on top of the overlay; nextMatchButtonClicked stores 2, which ends
        // this after the first match start.
        if (PlayerPrefs.GetInt("FirstPlay") == 1)
        {
            TutorialImage.gameObject.SetActive(true);
            arrow.gameObject.SetActive(true);
            PlayButton.transform.SetParent(TutorialImage.transform);
        }

	}

  
	public void backButtonClicked()
	{
		Debug.Log("/////////////////////backButtonClicked");
		// Versus mode goes back to the main menu, and the other three modes reopen the combo
		// selection menu. Each of these paths destroys the four fighters found by tag; any other
		// mode only closes this menu.
		if (UFE.gameMode == GameMode.VersusMode)
		{
			UFEBridgeScript.instance.mainMenuCalled();
			Destroy(GameObject.FindGameObjectWithTag("Player1"));
			Destroy(GameObject.FindGameObjectWithTag("Player2"));
			Destroy(GameObject.FindGameObjectWithTag("PlayerPartner"));
			Destroy(GameObject.FindGameObjectWithTag("EnemyPartner"));
			
		}

		else if (UFE.gameMode == GameMode.KnockoutMode)
		{
			Instantiate(Resources.Load("Menus/ComboSelectionMenu" ));
			Destroy(GameObject.FindGameObjectWithTag("Player1"));
			Destroy(GameObject.FindGameObjectWithTag("Player2"));
			Destroy(GameObject.FindGameObjectWithTag("PlayerPartner"));
			Destroy(GameObject.FindGameObjectWithTag("EnemyPartner"));
		}

		else if (UFE.gameMode == GameMode.MapMode)
		{
			Instantiate(Resources.Load("Menus/ComboSelectionMenu" ));
			Destroy(GameObject.FindGameObjectWithTag("Player1"));
			Destroy(GameObject.FindGameObjectWithTag("Player2"));
			Destroy(GameObject.FindGameObjectWithTag("PlayerPartner"));
			Destroy(GameObject.FindGameObjectWithTag("EnemyPartner"));

		}

		else if (UFE.gameMode == GameMode.DailyChallenge)
		{
			Instantiate(Resources.Load("Menus/ComboSelectionMenu" ));
			Destroy(GameObject.FindGameObjectWithTag("Player1"));
			Destroy(GameObject.FindGameObjectWithTag("Player2"));
			Destroy(GameObject.FindGameObjectWithTag("PlayerPartner"));
			Destroy(GameObject.FindGameObjectWithTag("EnemyPartner"));
			
		}
		
		Destroy(transform.root.gameObject);
	}

	public void nextMatchButtonClicked()
	{
		//instantiate to Next Match (Warm-Up Match)
		Instantiate(Resources.Load( "SubMenus/WarmUpPlayersMenuBoxing" ));
		// The fight takes the health bought here or in the upgrade menu.
		UFE.config.player1Character.lifePoints=GameConstants.getHealth (GameConstants.getCurrentPlayer ());
            // Marks the first play as done so the tutorial is not shown again.
            PlayerPrefs.SetInt("FirstPlay", 2);
            PlayerPrefs.Save();
            
            Destroy(transform.root.gameObject);

	}

public void changeEnemyIndexUp()
	{
		// The bridge changes its enemy choice, and the label is refreshed from the new enemyName.
		UFEBridgeScript.instance.enemyChangeIndexUp();
		player2Name.text = UFEBridgeScript.instance.enemyName; 
	}

public void changeEnemyIndexDown()
	{
		UFEBridgeScript.instance.enemyChangeIndexDown();
		player2Name.text = UFEBridgeScript.instance.enemyName; 
	}

	void randomEnemyCountry()
	{
      int rnd =  Random.Range(1, ControllerScript.getArrayOfTeams().Length);
	}

	public void addHealth(){
		// Once health reaches 1750 the bar is full and no more can be bought, even though the 5000
		// cap lies above that.
		if (ownhealth.fillAmount >= 1) {
			return;		
		}
		// Costs 50 coins for 100 health, capped at 5000; the bar is scaled to 1750 as in Awake.
		if (GameConstants.getCoins () >= 50 && UFE.config.player1Character.lifePoints<5000) {
			// The UFE.config character and myInfo are the same object, so the bar below reads the
			// raised value: 1000 becomes 1100 and the bar reads about 0.63.
			UFE.config.player1Character.lifePoints += 100;
			GameConstants.setHealth (GameConstants.getCurrentPlayer (), UFE.config.player1Character.lifePoints);
			GameConstants.updateCoins (GameConstants.getCoins () - 50);
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener> ().updateCoins ();
			ownhealth.fillAmount=myInfo.lifePoints/1750f;
		} else {

			Instantiate (Resources.Load ("SubMenus/CoinsAlertDialog"));
			// Shows how many coins are missing; with 30 coins it asks for 20.
			CoinsAlertDialog.requiredCoins=50-GameConstants.getCoins ();
		}
	}

	public void addHealth2()
	{
		if (ownhealth.fillAmount >= 1) {
			return;		
		}
		// Works like addHealth, but on the saved health kept in playerLife, leaving the fighter's
		// lifePoints untouched.
		GameConstants.playerLife=GameConstants.getHealth (GameConstants.getCurrentPlayer ());
		if (GameConstants.getCoins () >= 50 && GameConstants.playerLife<5000) {
			GameConstants.playerLife += 100;
			GameConstants.setHealth (GameConstants.getCurrentPlayer (), GameConstants.playerLife);
			GameConstants.updateCoins (GameConstants.getCoins () - 50);
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener> ().updateCoins ();
			ownhealth.fillAmount=GameConstants.playerLife/1750f;
		} else {
			
			Instantiate (Resources.Load ("SubMenus/CoinsAlertDialog"));
			CoinsAlertDialog.requiredCoins=50-GameConstants.getCoins ();
		}
	}

	public void addPower(){
		if (ownhealth.fillAmount >= 1) {
			return;		
		}
		// The price equals current health divided by 10: at 1000 health it costs 100 coins, and
		// the next purchase costs 110.
		if (GameConstants.getCoins () >= (GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 10)) {
			Debug.Log("GameConstants.getHealth (GameConstants.getCurrentPlayer ())    "+GameConstants.getHealth (GameConstants.getCurrentPlayer ()));
			GameConstants.updateCoins (GameConstants.getCoins () - (GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 10));
			GameConstants.setHealth (GameConstants.getCurrentPlayer (), GameConstants.getHealth (GameConstants.getCurrentPlayer ()) + 100);
			ownhealth.fillAmount = GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 1750f;
			
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener> ().updateCoins ();
			// Refreshes the shown price for the next purchase.
			UpdateCoinstatus.text = (GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 10).ToString ();
			
		} else {

			Instantiate (Resources.Load ("SubMenus/CoinsAlertDialog"));
			CoinsAlertDialog.requiredCoins=(GameConstants.getHealth (GameConstants.getCurrentPlayer ()) / 10)-GameConstants.getCoins ();
		}
	}
	
	public void addStamina()
	{
		// Stops once stamina reaches 70 and the gauge is full. Each purchase adds 10 for 50 coins,
		// so 40 becomes 50 and the gauge reads about 0.71.
		if (ownGauge.fillAmount >= 1) {
			return;		
		}
	
		if (GameConstants.getCoins() >= 50)
		{
			GameConstants.setStamina(GameConstants.getCurrentPlayer(), GameConstants.getStamina(GameConstants.getCurrentPlayer())+10);
			ownGauge.fillAmount = GameConstants.getStamina(GameConstants.getCurrentPlayer()) / 70f;
			
			GameConstants.updateCoins (GameConstants.getCoins () - 50);
			
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener> ().updateCoins ();
			
		}
		
		else{
			
			Instantiate (Resources.Load ("SubMenus/CoinsAlertDialog"));
			CoinsAlertDialog.requiredCoins=50-GameConstants.getCoins ();
		}
	}
	
	public void UpdateBtn(){
		// Exactly one of the two flags is true after either button, and both are set before
		// UpdateMenu is created.
		updatePlayer = true;
		updatePartner = false;
		Instantiate(Resources.Load( "Menus/UpdateMenu" ));
	}
	
	public void UpdateBtnPartner(){
		updatePlayer = false;
		updatePartner = true;
		Instantiate(Resources.Load( "Menus/UpdateMenu" ));
	}

	public void ButtonSound(AudioClip ButtonSound){
		BackgroundMusicController.instance.playButtonSound (ButtonSound);
		}
}  
