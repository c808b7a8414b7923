/*
 * Runs the game-mode menu that spawns the selected player model, gates the Infinite Battle and KO
 * modes behind unlock counts, and runs a once-a-day challenge. Start applies the locks, starts the
 * menu music and calls dayCheck, which loads the saved play date and next date once. LateUpdate
 * then compares the clock with those dates every frame to enable the challenge button or show a
 * countdown. Each mode button writes its mode into GameConstants and UFE, then opens the next menu
 * prefab and destroys this menu's root object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
using I2.Loc;

public class EpisodeMenuScript : MonoBehaviour
{
    /// <summary>
    /// The four Render objects are switched on together only by RenderActive; TutorialImage and
    /// arrow appear only on a first play.
    /// </summary>
    public GameObject Render1, Render2, Render3, Render4, TutorialImage, arrow;
    public GameObject PlayButton;
    public GameObject Player;
    public GameObject Cam3, unlockModesBtn;
    public GameObject PlayerPostion;
    public GameObject[] locks;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance of this menu.
    /// </summary>
    public static EpisodeMenuScript Share = null;
    public GameObject dailyChallengeButton;
    private Color ButtonColor;
    private bool challengeAccepted;
    public GameObject layer;
    private string stringDate, stringNextDate;
    /// <summary>
    /// oldDate and nextDate are filled once by dayCheck; newDate is refreshed every LateUpdate.
    /// </summary>
    public DateTime nextDate, oldDate, newDate;
    public Text remainingTime;
    /// <summary>
    /// The daily enemy pair rolled in LateUpdate, kept here and saved through GameConstants.
    /// </summary>
    public int enemyRand, enemyRand2;
    public void Awake()
    {
        Share = this;
    }
    void Start()
    {

        // Unlock rules used throughout this menu: 5 unlocked items open locks[1] (Infinite
        // Battle), 10 open locks[2] (KO), the unlock-all flag opens both. locks[0] is the daily
        // challenge and is driven by LateUpdate.
        if(GameConstants.getUnlockedItems() >= 5 || GameConstants.GetUnlockMode() == 1)
        {
            locks[1].SetActive(false);
        }
        if (GameConstants.getUnlockedItems() >= 10 || GameConstants.GetUnlockMode() == 1)
        {
            locks[2].SetActive(false);
        }
        if (AdConstants.shouldBannerShowInMatch == 1)
        {
            UFEBridgeScript.instance.HeaderMenu.SetActive(true);
        }

        HeaderMenuListener.Share.Stage.SetActive(false);
        
        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.BMSound;
        BackgroundMusicController.instance.play();

        //==================================== New Counter Daily Challenge

        dailyChallengeButton.GetComponent<Button>().interactable = false;
        // Must run before the first LateUpdate, which reads oldDate and nextDate; Unity runs Start
        // before any LateUpdate, so both are set in time.
        dayCheck();

        if (!AdConstants.shouldDisplayUnlockMode()) {
            unlockModesBtn.SetActive(false);
        }

        if(PlayerPrefs.GetInt("FirstPlay") == 1)
        {
            TutorialImage.gameObject.SetActive(true);
            arrow.gameObject.SetActive(true);
            // Moving the play button under the tutorial image keeps it showing above the tutorial
            // overlay.
            PlayButton.transform.SetParent(TutorialImage.transform);
        }
    }
    /// <summary>
    /// Runs on every enable, so a menu that is hidden and shown again spawns a fresh model;
    /// comboSelectionMenu destroys the old one before hiding the menu.
    /// </summary>
    void OnEnable()
    {
        UFEBridgeScript.instance.setCameraToInitialPosition();
        // The saved player number minus 16 gives the prefab name, so a current player of 17 loads
        // "Players/1".
        int playerNumber = GameConstants.getCurrentPlayer() - 16;

        Player = Instantiate(Resources.Load("Players/" + playerNumber)) as GameObject;
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0f,0f,0f);
        Player.transform.localRotation = Quaternion.Euler(0,180,0);
        // This menu shows the model at scale 3000; the main menu uses 1400.
        Player.transform.localScale = new Vector3(3000f,3000f,3000f);;
        var anim = Player.GetComponent<Animator>();
        anim.runtimeAnimatorController = Resources.Load ("Players/Karatte") as RuntimeAnimatorController;
        anim.Play ("Start");
    }
    void RenderActive()
    {
        Render1.SetActive(true);
        Render2.SetActive(true);
        Render3.SetActive(true);
        Render4.SetActive(true);
    }
    public void Back()
    {

        MenuManager.state = MenuManager.MenuState.MAIN_MENU;
        Instantiate(Resources.Load("Menus/MainMenu"));
        // Destroying the root also removes the spawned Player, which is parented under
        // PlayerPostion.
        Destroy(transform.root.gameObject);
    }
    public void quickStartButtonClicked()
    {
        UFEBridgeScript.state = UFEBridgeScript.MenuState.MAP_MENU;
        GameConstants.mode = GameConstants.GameMode.MAP;
        GameConstants.modeId = 1;
        UFE.gameMode = GameMode.MapMode;
        UFE.SetCPU(1, false);
        UFE.SetCPU(2, true);
        if (BackgroundMusicController.instance.MapMenus != null) {
            Instantiate(Resources.Load("Menus/VersusMenu"));
        } else {
            Instantiate(Resources.Load("Menus/VersusMenu"));
        }
        Destroy(transform.root.gameObject);
       
    }
    public void GoToCareerModeScreen()
    {
        if (GameConstants.getUnlockedItems() >= 10 || GameConstants.GetUnlockMode() == 1)
        {
            GameConstants.modeId = 4;
            UFEBridgeScript.instance.GoToKnockoutModeScreen();
            Destroy(transform.root.gameObject);
        }
        else
        {
            // The condition matches the rule that opened locks[2] in Start, so the lock icon and
            // this gate agree.
            AlertDialogManager.descriptionText = "You have to first complete 10 levels in Level Mode to unlock KO Mode";
            Instantiate(Resources.Load("SubMenus/AlertDialog"));
        }
    }
    public void multiEnemiesButtonClicked()
    {
        if (GameConstants.getUnlockedItems() >= 5 || GameConstants.GetUnlockMode() == 1)
        {
            HeaderMenuListener.Share.Stage.SetActive(true);

            if (ControllerScript.isSoundOn() == false)
            {
                // With sound off, the stage's ground audio is muted before the fight starts.
                GameObject.FindGameObjectWithTag("GroundPos").transform.GetComponent<AudioSource>().volume = 0;
            }
            GameConstants.PlayerStamina = GameConstants.getStamina(GameConstants.getCurrentPlayer());

            if (AdConstants.shouldBannerShowInMatch == 1 && GameObject.FindGameObjectWithTag("UI") != null)
            {
                GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().HideBannerAd();
            }

            GameConstants.Totalwins = 0;
            GameConstants.PlayFirstTime = true;
            UFE.SetCPU(1, false);
            UFE.SetCPU(2, true);
            UFE.config.player1Character = null;
            UFE.config.player2Character = null;
            UFE.gameMode = GameMode.MultiEnimies;
            GameConstants.enemyIndexUpdate = 0;

           
                // Row 0 of InfinitePairs gives the first pair; enemyIndexUpdate is reset to 0 just
                // above so this matches it.
                UFEBridgeScript.instance.enemyIndex = GameConstants.InfinitePairs[GameConstants.enemyIndexUpdate,0];
                UFEBridgeScript.instance.enemy2Index = GameConstants.InfinitePairs[GameConstants.enemyIndexUpdate,1];
                // An enemy that matches the player or the partner (both offset by 16) is replaced
                // from row 7. For example, with a current player of 17, an enemy index of 1 is
                // swapped for InfinitePairs[7,0].
                if(GameConstants.getCurrentPlayer()-16== UFEBridgeScript.instance.enemyIndex || GameConstants.getCurrentPlayer2()-16 == UFEBridgeScript.instance.enemyIndex)
                {
                    UFEBridgeScript.instance.enemyIndex = GameConstants.InfinitePairs[7,0];
                    Debug.Log(" here");
                }
                if (GameConstants.getCurrentPlayer() - 16 == UFEBridgeScript.instance.enemy2Index || GameConstants.getCurrentPlayer2() - 16 == UFEBridgeScript.instance.enemy2Index)
                {
                UFEBridgeScript.instance.enemy2Index = GameConstants.InfinitePairs[7,1];
                    Debug.Log(" or here");
                }

            // The enemy indexes are written to the bridge before selectEnemy and fightMenuCalled
            // are called.
            UFEBridgeScript.instance.selectMyPlayer();
            UFEBridgeScript.instance.selectEnemy();
            UFEBridgeScript.instance.fightMenuCalled();
            UFEBridgeScript.instance.HeaderMenu.SetActive(false);

            // The stored maximum is read, raised by one, sent to analytics and saved, so every
            // entry into this mode counts as one more level played.
            GameConstants.MaximumInfiniteLevelsPlayed = GameConstants.getMaximumInfinteLevelPlayed();
            GameConstants.MaximumInfiniteLevelsPlayed++;


            string eventName = "InfiniteEnemies";
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("InfiniteEnemieslevel", GameConstants.MaximumInfiniteLevelsPlayed);
            Analytics.CustomEvent(eventName, eventValues);


            GameConstants.saveMaximumInfinteLevelPlayed(GameConstants.MaximumInfiniteLevelsPlayed);
            // The player model, this menu and the partner model are all destroyed, leaving only
            // the fight scene.
            Destroy(GameObject.FindGameObjectWithTag("Player1"));

            Destroy(transform.root.gameObject);
            Destroy(GameObject.FindGameObjectWithTag("PlayerPartner"));
        }
        else
        {
            AlertDialogManager.descriptionText = "You have to first complete 5 levels in Level Mode to unlock Infinite Battle";
            Instantiate(Resources.Load("SubMenus/AlertDialog"));
        }

	}
	public void ComingSoon()
	{
		AlertDialogManager.descriptionText = "Coming Soon :)";
		Instantiate(Resources.Load("SubMenus/AlertDialog"));
	}
    public void comboSelectionMenu(int modeNum)
    {
        // Modes 1 and 2 are always open; 3 needs 5 unlocked items and 4 needs 10, unless the
        // unlock-all flag is set. Any other value, such as 0 or 5, falls to the else branch.
        if (modeNum == 1 || modeNum == 2 || 
            (modeNum == 3 && (GameConstants.getUnlockedItems() >= 5 || GameConstants.GetUnlockMode() == 1) ||
            (modeNum == 4 && (GameConstants.getUnlockedItems() >= 10 || GameConstants.GetUnlockMode() == 1))))
        {
            GameConstants.modeId = modeNum;
            // The menu is hidden rather than destroyed, so it can be shown again later; OnEnable
            // then spawns a new model.
            transform.root.gameObject.SetActive(false);
            if (modeNum == 1)
            {
                Instantiate(Resources.Load("Menus/LevelsMenu"));
            }
            else if (modeNum == 2 || modeNum == 3)
            {
                Instantiate(Resources.Load("Menus/ComboSelectionMenu"));
            }
            else
            {
                // Mode 4 goes to the knockout screen and opens no menu prefab here.
                UFEBridgeScript.instance.GoToKnockoutModeScreen();
            }
            Destroy(Player);
        }
        else
        {
            // Only mode 3 gets the Infinite Battle text; every other refused value gets the KO
            // text.
            if (modeNum == 3)
            {
                AlertDialogManager.descriptionText = "You have to first complete 5 levels in Level Mode to unlock Infinite Battle";
            }
            else
            {
                AlertDialogManager.descriptionText = "You have to first complete 10 levels in Level Mode to unlock KO Mode";
            }
            
            Instantiate(Resources.Load("SubMenus/AlertDialog"));
            transform.root.gameObject.SetActive(true);
        }
    }

    public void UnlockAllModes()
    {

        // Setting the flag to 1 passes every gate in this menu on later checks; the lock icons
        // already hidden by Start stay as they are until the menu starts again.
        GameConstants.SetUnlockMode(1);
        AlertDialogManager.descriptionText = "You Unlocked All Modes";
        Instantiate(Resources.Load("SubMenus/AlertDialog"));

    }
    public void UnlockAllModes2()
    {
        // The purchase flow is handed to IAPGameConstants.
        IAPGameConstants.IAP_UnlockModes();
    }

    public void dayCheck()
    {
        //----------------------------------- Daily Challenge --------------------------------

        stringDate = PlayerPrefs.GetString("PlayDate", "01/01/2000 00:00:00");
        // Without a saved NextDate, it defaults to PlayDate plus one day.
        stringNextDate = PlayerPrefs.GetString("NextDate", System.DateTime.Parse(stringDate).AddDays(1).ToString());
        nextDate = System.DateTime.Parse(stringNextDate);
        oldDate = System.DateTime.Parse(stringDate);
    }
    public void LateUpdate()
    {
        newDate = DateTime.Now;

        // Days counts whole elapsed days, so the challenge opens only once at least 24 hours have
        // passed since PlayDate.
        if (newDate.Subtract(oldDate).Days >= 1)
        {
            dailyChallengeButton.GetComponent<Button>().interactable = true;
            dailyChallengeButton.GetComponent<Image>().color = Color.white;

            locks[0].SetActive(false);
            remainingTime.text = "Play!!";
            remainingTime.GetComponent<Localize>().SetTerm("Play!!");
            remainingTime.GetComponent<Animator>().enabled = true; ;
            // Enemies are rolled only while the daily counter is 0; setting it to 1 keeps the same
            // pair on every later frame.
            if (GameConstants.getDailyCounter() == 0)
            {
                // The int overload of Random.Range leaves out its upper bound, so enemyRand is 1
                // to 7 and enemyRand2 is 8 to 14.
                enemyRand = UnityEngine.Random.Range(1, 8);
                enemyRand2 = UnityEngine.Random.Range(8, 15);
                GameConstants.setDailyEnemy(enemyRand);
                GameConstants.setDailyEnemyPartner(enemyRand2);
                GameConstants.setDailyCounter(1);
            }
        }
        else
        {
            locks[0].SetActive(true);
            // The countdown runs to nextDate, not to oldDate plus one day, and shows only hours,
            // minutes and seconds.
            TimeSpan time = nextDate.Subtract(DateTime.Now);
            dailyChallengeButton.GetComponent<Button>().interactable = false;
            dailyChallengeButton.GetComponent<Image>().color = new Color32(200, 200, 200, 255);
            layer.GetComponent<Image>().color = new Color32(200, 200, 200, 255);
            remainingTime.GetComponent<Animator>().enabled = false;
            remainingTime.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");

        }
    }
   
    
    public void playDailyChallengeButton()
    {
        challengeAccepted = true;
        if (challengeAccepted)
        {
            remainingTime.text = "Play!!";
            DailyChallenge();
            // The played count is raised before the analytics event, so the event reports the new
            // total.
            GameConstants.setDailyChallengePlayed(GameConstants.getDailyChallengePlayed() + 1);
            string eventName = "Daily";
            Dictionary<string, object> eventValues = new Dictionary<string, object>();
            eventValues.Add("DailyChallenge", GameConstants.getDailyChallengePlayed());
            Analytics.CustomEvent(eventName, eventValues);
        }
    }
    public void DailyChallenge()
    {
        UFE.SetCPU(1, false);
        UFE.SetCPU(2, true);
        UFE.gameMode = GameMode.DailyChallenge;
        // The daily challenge loads its versus menu from the SubMenus folder, while quick start
        // loads it from Menus.
        Instantiate(Resources.Load("SubMenus/VersusMenu"));
        Destroy(transform.root.gameObject);
    }

    public void ButtonSound(AudioClip ButtonSound)
    {
        BackgroundMusicController.instance.playButtonSound(ButtonSound);
    }
}
