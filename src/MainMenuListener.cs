/*
 * Runs the main menu: on Start it resets the tag counters and menu states, sets versus mode,
 * spawns the current player model, updates coins, and drives the banner and ad state through the
 * object tagged UI. Each navigation button loads its next menu prefab from Resources and then
 * destroys this menu's root, so only one menu is alive at a time. Settings and Menu switch between
 * two canvases inside this object without destroying it. The first-play tutorial and the rating
 * dialog are opened from PlayerPrefs flags read in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class MainMenuListener : MonoBehaviour
{
    public GameObject Player;
    public GameObject PlayerPostion;
    public GameObject DisableAdButton, menuCanvas, settingsCanvas;
    public GameObject PlayButton , TutorialImage , arrow;
	public Toggle musicToggle;

	public Material bg;
	public Material ground;

    /// <summary>
    /// Assigned in Awake; the most recently awakened main menu wins.
    /// </summary>
    public static MainMenuListener Share = null;
    void Awake()
	{
        Share = this;
	}
	void Start()
	{
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            GameConstants.CFButtons = GameObject.FindGameObjectWithTag("GameController");
        }

        HeaderMenuListener.Share.Stage.SetActive(false);

        GameConstants.TagCounter = 0;
        GameConstants.TagCounterOp = 0;
        UFEBridgeScript.state = UFEBridgeScript.MenuState.MAIN_MENU;
        UFE.gameMode = GameMode.VersusMode;
        // Character slot 0 takes the name saved for the player.
        UFE.config.characters[0].characterName = GameConstants.getTempPlayerName();

        UFE.EnableCanvasScaler();
        MenuManager.state = MenuManager.MenuState.MAIN_MENU;
        MenuManager.subState = MenuManager.SubMenuState.MAIN_MENU;
        UFEBridgeScript.instance.HeaderMenu.SetActive(true); // Headers
		 if(musicToggle!=null)
		musicToggle.isOn=!UFE.config.music;
        GameObject adController = GameObject.FindGameObjectWithTag("UI");

        
        if (adController != null)
		{
            // The first main-menu visit only clears the flag; later visits switch the ad
            // controller to its main-menu state.
            if (GameConstants.isfirstTime)
            {
                GameConstants.isfirstTime = false;
            }
            else
            {
                AdConstants.currentState = AdConstants.States.OnMainMenu;
                GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();

            }
		}
        if (GameObject.FindGameObjectWithTag("Header") != null)
        {
            GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();
        }

        Debug.Log(GameConstants.getCurrentPlayer());

        // As in the mode menu, the saved player number minus 16 names the prefab, so player 17
        // loads "Players/1".
        int playerNumber = GameConstants.getCurrentPlayer() - 16;

        Player = Instantiate(Resources.Load("Players/" + playerNumber)) as GameObject;
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0f,0f,0f);
        // The main menu shows the model at scale 1400.
        Player.transform.localScale = new Vector3(1400f,1400f,1400f);

        var anim = Player.GetComponent<Animator>();
        anim.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
        // The model turns to face the camera, then plays Idle rather than the mode menu's Start.
        Player.transform.localRotation = Quaternion.Euler(0, 180, 0);
        anim.Play("Idle");
        if (AdConstants.shouldBannerShowInMatch == 1 && adController != null)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
        }

        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.BMSound;
        BackgroundMusicController.instance.play();

        // When ads are off, the button that removes them is hidden.
        if (!AdConstants.shouldDisplayAds())
        {
            DisableAdButton.SetActive(false);
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial and the rating dialog
        // stay hidden unless their flags are set to 1.
        if (PlayerPrefs.GetInt("FirstPlay") == 1)
        {
            TutorialImage.gameObject.SetActive(true);
            arrow.gameObject.SetActive(true);
            PlayButton.transform.SetParent(TutorialImage.transform);
            PlayButton.transform.GetComponent<Animator>().enabled = true;
        }

        if (PlayerPrefs.GetInt("RateUs") == 1 && !ControllerScript.hasUserRatedApp())
        {
            Instantiate(Resources.Load("SubMenus/5StarRatingDialog"));
        }
		
	}
    void OnEnable()
    {
        UFEBridgeScript.instance.setCameraToInitialPosition();
    }
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	public void SoundOnOff(bool enable)
	{
		// A toggle that is on means sound off, so the value is flipped before it reaches the sound
		// effects, the music and the saved setting.
		enable = !enable;
		UFE.SetSoundFX(enable);
		UFE.SetMusic(enable);
		ControllerScript.toggleSoundOnOff(enable);
		BackgroundMusicController.instance.play();
	}
	public void exitButton()
	{
		Application.Quit();
	}
    public void quickStartButtonClicked()
    {
        UFEBridgeScript.state = UFEBridgeScript.MenuState.MAP_MENU;
        GameConstants.mode = GameConstants.GameMode.MAP;
        GameConstants.modeId = 1;
        UFE.gameMode = GameMode.MapMode;
        UFE.SetCPU(1, false);
        UFE.SetCPU(2, true);
        // A map menu prefab held by the music controller is used first, with the Resources copy as
        // the fallback.
        if (BackgroundMusicController.instance.MapMenus != null)    
        {
            Debug.Log("///////////////1");
            Instantiate(BackgroundMusicController.instance.MapMenus);
        }
        else
        {
            Debug.Log("///////////////2");
            Instantiate(Resources.Load("Menus/MapMenu"));
        }
        Destroy(transform.root.gameObject);
    }
    public void GoToCareerModeScreen()
    {
        UFEBridgeScript.instance.GoToKnockoutModeScreen();
        Destroy(transform.root.gameObject);    
    }
	public void editPlayerButtonClicked()
	{
        Instantiate(Resources.Load("Menus/PlayerSelectionMenu"));
        Destroy(transform.root.gameObject);
	}
	public void settingButtonClicked()
	{
        UFE.StartOptionsScreen();
        Destroy(transform.root.gameObject);
	}

    public void clearAllClicked()
    {
        AlertDialogManager.descriptionText = "Game Data Restored!";
        Instantiate(Resources.Load("SubMenus/AlertDialog"));
        // The alert is created before the wipe; the coin display is refreshed after it so it shows
        // the cleared values.
        PlayerPrefs.DeleteAll();
        HeaderMenuListener.Share.updateCoins();
	    
    }
	public void RateUsButtonClicked()
	{
		AnalyticsManager.Instance.rateus();
		// Opens the store page built from AdConstants.packageName.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + AdConstants.packageName);
         
    }

	public void moreGames()
	{
        AnalyticsManager.Instance.moregames();
        Application.OpenURL(AdConstants.developerAccountLink);
	}
	public void YoutubeLink()
	{
		Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
	}
    public void FacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }
    public void AdsBlock()
    {
        IAPGameConstants.IAP_NoAds();
    }
    public void WatchVideoAdsClicked()
    {
        // The rewarded view is logged for free coins before the ad controller is switched to the
        // rewarded state.
        AnalyticsManager.Instance.rewarded_watch(AnalyticsManager.rewardedstate.FREE_COINS, -1, -1);
        GameObject adController = GameObject.FindGameObjectWithTag("UI");
        // With no object tagged UI, nothing beyond the analytics call happens.
        if (adController != null)
        {
            AdConstants.currentState = AdConstants.States.OnRewarded;
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
        }
    }



    public void multiEnemiesButtonClicked()
    {

        // The same gate as the mode menu: the levels unlocked in Level Mode (nothing stores a
        // per-player "LEVELSUNLOCKED" count) or the bought unlock-all modes.
        if (GameConstants.getUnlockedItems() >= 5 || GameConstants.GetUnlockMode() == 1)
        {
            HeaderMenuListener.Share.Stage.SetActive(true);
            GameConstants.PlayerStamina = GameConstants.getStamina(GameConstants.getCurrentPlayer());
            GameConstants.Totalwins = 0;
            GameConstants.PlayFirstTime = true;
            UFE.SetCPU(1, false);
            UFE.SetCPU(2, true);
            UFE.gameMode = GameMode.MultiEnimies;


            // The first pair of InfinitePairs, as the mode menu picks it.
            GameConstants.enemyIndexUpdate = 0;
            // Column 0 and column 1 give the two enemies of the first pair.
            UFEBridgeScript.instance.enemyIndex = GameConstants.InfiniteEnemy(0);
            UFEBridgeScript.instance.enemy2Index = GameConstants.InfiniteEnemy(1);

            UFEBridgeScript.instance.selectMyPlayer();
            UFEBridgeScript.instance.selectEnemy();
            UFEBridgeScript.instance.fightMenuCalled();
            UFEBridgeScript.instance.HeaderMenu.SetActive(false);

            // As in the mode menu, the saved maximum is raised by one, reported and saved on each
            // entry.
            GameConstants.MaximumInfiniteLevelsPlayed = GameConstants.getMaximumInfinteLevelPlayed();
            GameConstants.MaximumInfiniteLevelsPlayed++;


            string eventName = "InfiniteEnemies";
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("InfiniteEnemieslevel", GameConstants.MaximumInfiniteLevelsPlayed);
            Analytics.CustomEvent(eventName, eventValues);


            GameConstants.saveMaximumInfinteLevelPlayed(GameConstants.MaximumInfiniteLevelsPlayed);

            Debug.Log(GameConstants.MaximumInfiniteLevelsPlayed + "........................KKK");
            Destroy(GameObject.FindGameObjectWithTag("Player1"));
            // Only the Player1 model and this menu are destroyed here.
            Destroy(transform.root.gameObject);
        }
        else
        {
            AlertDialogManager.descriptionText = "You have to first complete 5 levels in Level Mode to unlock Infinite Battle";
            Instantiate(Resources.Load("SubMenus/AlertDialog"));
        }
    }

    public void Settings()
    {
        UFEBridgeScript.instance.HeaderMenu.SetActive(false);
        settingsCanvas.SetActive(true);
        // Child 1 of the toggle is the image that shows the current sound state.
        if (ControllerScript.isSoundOn() == true)
        {
            (musicToggle).gameObject.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = true;
        }
            
        else
        {
            (musicToggle).gameObject.transform.GetChild(1).gameObject.GetComponent<Image>().enabled = false;


        }
        // The header and the menu canvas are hidden while the settings canvas is open; Menu
        // restores both.
        menuCanvas.SetActive(false);
    }
    public void Menu()
    {
        UFEBridgeScript.instance.HeaderMenu.SetActive(true);
        menuCanvas.SetActive(true);
        settingsCanvas.SetActive(false);
    }
    public void PressPlay()
    {
        Debug.Log("///////////////2");
        // The coroutine is started by name, so renaming PressPlayDelayTime breaks it without a
        // compile error.
        StartCoroutine("PressPlayDelayTime", 0);
    }
    public IEnumerator PressPlayDelayTime()
    {
        // WaitForSeconds uses scaled time, so the switch to the player selection menu waits 0.6
        // seconds while the time scale is above 0.
        yield return new WaitForSeconds(0.6f);
        Instantiate(Resources.Load("Menus/PlayerSelectionMenu"));
        Destroy(transform.root.gameObject);
    }
    public void PressStats()
    {
        UFEBridgeScript.instance.HeaderMenu.SetActive(false);
        Instantiate(Resources.Load("Menus/StatsMenu"));
        Destroy(transform.root.gameObject);
    }
    public void RestorePurchase()
    {
        IAPGameConstants.IAP_RestorePurchases();
    }
    public void CoinsVideoClicked()
    {
        // Opens a dialog on top of the menu without destroying it.
        Instantiate(Resources.Load("SubMenus/CoinsVideoDialog"));
    }
    public void ButtonSound(AudioClip ButtonSound)
    {
        BackgroundMusicController.instance.playButtonSound(ButtonSound);
    }
}
