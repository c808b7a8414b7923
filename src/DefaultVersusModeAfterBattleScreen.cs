/*
 * Builds the post-battle result screen. On Start it spawns a posed copy of the current player and
 * hides the battle HUD. Then, by game mode and by whether UFEBridgeScript's Category is "me", it
 * records the win or loss in GameConstants and analytics, grants coins, sets the localized
 * headline and picks which buttons show. Win paths hand the star count to the star spawner, and
 * map and daily wins also start StarShow to add star coins. Loss paths reveal MainButtons at once,
 * while the collect buttons start HideButtons, which later swaps levelSuccessButtons for
 * MainButtons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

public class DefaultVersusModeAfterBattleScreen : VersusModeAfterBattleScreen
{
    public AudioClip onLoadSound;
    public AudioClip music;
    public AudioClip selectSound;
    public AudioClip cancelSound;
    public AudioClip moveCursorSound;
    public Slider SliderBar;
    /// <summary>
    /// Copied from DefaultBattleGUI.Share in Start; it drives both the star spawner count and
    /// StarShow's coin amount.
    /// </summary>
    private int starsAchieved;
    public GameObject starsSpawner;
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other scripts reach this screen
    /// without a lookup.
    /// </summary>
    public static DefaultVersusModeAfterBattleScreen Share;
    public Text instruction;
    public Text coinLabel;
    public Text multipleCoinLabel;
    public Text tripleCoins;
    /// <summary>
    /// Seconds to wait in OnShow before both the music and onLoadSound start.
    /// </summary>
    public float delayBeforePlayingMusic = 0.1f;
    public GameObject replayButton;
    public GameObject MainButtons;
    public GameObject coinButton;
    public bool stopPreviousSoundEffectsOnLoad;
    /// <summary>
    /// Set to false by CollectCoins and to true by CollectCoinsMultiple, recording which collect
    /// button was pressed.
    /// </summary>
    public bool coinsMultiple;
    public GameObject nextBattleButton;
    public GameObject repeatBattleButton;
    public GameObject mainMenuButton;
    public GameObject coins;
    public GameObject DisableAdButton;
    public GameObject Player;
    public GameObject PlayerPostion;
    public GameObject levelSuccessButtons;
    /// <summary>
    /// Coins granted by StarShow; it lives on the instance, so a star count outside 1 to 3 reuses
    /// whatever value it last held.
    /// </summary>
    int starCoins;
    #region implemented abstract members of UFEScreen

    public override void DoFixedUpdate()
    {
        base.DoFixedUpdate();
        // Cancel input returns to the main menu; move, select and cancel each play their own clip.
        this.DefaultNavigationSystem(moveCursorSound, selectSound, cancelSound, GoToMainMenu);

    }

    void Awake()
    {
        Share = this;
        if (GameConstants.isEveryPlayVideoSupported)
        {
            replayButton.SetActive(true);

        }
        else
        {
            replayButton.SetActive(false);
        }

        // MainButtons stay hidden until a loss branch in Start, INITSliders or HideButtons turns
        // them on.
        MainButtons.SetActive(false);
    }



    /// <summary>
    /// Animates SliderBar from 0 to full in steps of 0.01 every 0.005 seconds, about 101 steps, so
    /// roughly half a second at least and never less than one frame per step; once the bar reads 1
    /// or more it shows MainButtons and hides the slider.
    /// </summary>
    public IEnumerator INITSliders()
    {

        yield return new WaitForSeconds(0);

        // The 1.01 bound lets the accumulated float, which drifts from exact hundredths, still
        // reach 1; passes after that only repeat the same SetActive calls.
        for (float i = 0; i <= 1.01f; i += 0.01f)
        {
            SliderBar.value = i;
            yield return new WaitForSeconds(0.005f);
            if (SliderBar.value >= 1)
            {

                MainButtons.SetActive(true);
                SliderBar.gameObject.SetActive(false);
            }

        }
    }
    void Start()
    {
        // The banner is requested only when the ad flag equals 1 and a UI-tagged object carrying
        // the AdController exists.
        if (AdConstants.shouldBannerShowInMatch == 1 && GameObject.FindGameObjectWithTag("UI") != null)
        {
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ShowBannerAd();
        }

        starsAchieved = DefaultBattleGUI.Share.starsAcheived;
        // The stored player index is offset by 16 to name the prefab loaded from the Players
        // resource folder.
        int currentPlayer = GameConstants.getCurrentPlayer() - 16;
        Player = Instantiate(Resources.Load("Players/" + currentPlayer)) as GameObject;
        // The spawned model is parented to PlayerPostion, centred, scaled by 100, turned 180
        // degrees about Y and given the Karatte controller before its Start animation plays.
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0f, 0f, 0);
        Player.transform.localScale = new Vector3(100f, 100f, 100f);
        Animator Anim = Player.GetComponent<Animator>();
        Anim.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
        Player.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        Anim.Play("Start");

        GameConstants.TagCounter = 0;
        GameConstants.TagCounterOp = 0;
        if (!AdConstants.shouldDisplayAds())
        {

            DisableAdButton.SetActive(false);
        }
        if (!ControllerScript.isSoundOn())
        {
            // With sound off, the audio source under the first success button is muted so its
            // collect effect stays silent.
            levelSuccessButtons.transform.GetChild(0).GetChild(0).gameObject.GetComponent<AudioSource>().volume = 0;
        }

        UFEBridgeScript.instance.HeaderMenu.SetActive(true);

        // Reads the persisted match total, adds one, caches it in the static field and writes it
        // back; MatchesWon and MatchesLost below follow the same read, increment, cache and write
        // order.
        GameConstants.TotalMatches = GameConstants.getTotalMatches() + 1;
        GameConstants.setTotalMatches(GameConstants.TotalMatches);

        UFE.DisableCanvasScaler();
        GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>().sortingOrder = 3;



        if (!ControllerScript.hasUserRatedApp() && UFEBridgeScript.instance.Category == "me")
        {
        }

        // FindGameObjectWithTag finds only active objects, so each lookup is null-checked before
        // the battle HUD and controller are hidden.
        if (GameObject.FindGameObjectWithTag("HUD") != null)
        {
            GameObject.FindGameObjectWithTag("HUD").SetActive(false);
        }
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            GameObject.FindGameObjectWithTag("GameController").SetActive(false);
        }
        if (UFE.gameMode == GameMode.KnockoutMode)
        {
            // Knockout loss: the match number resets to 0, so the next knockout run begins at the
            // first match, and the end summary shows the knocked-out text.
            if (UFEBridgeScript.instance.Category != "me")
            {
                AnalyticsManager.Instance.characterDeath(UFEGameConstants.getKnockoutMatchNumber(), GameConstants.getCurrentPlayer());
                GameConstants.MatchesLost = GameConstants.getMatchesLost() + 1;
                GameConstants.setMatchesLost(GameConstants.MatchesLost);
                MainButtons.SetActive(true);
                coinButton.SetActive(false);

                instruction.text = "You Got KNOCKED OUT !!!";
                instruction.GetComponent<Localize>().SetTerm("You Got KNOCKED OUT !!!");

                KnockoutSummaryManager.descriptionText = "KNOCKED OUT !!!";

                coinLabel.text = "0";
                levelSuccessButtons.SetActive(false);

                Instantiate(Resources.Load("SubMenus/KnockoutEndSummary"));
                KnockoutSummaryManager.Share.descriptionLabel.GetComponent<Localize>().SetTerm("KNOCKED OUT !!!");
                nextBattleButton.SetActive(false);
                repeatBattleButton.SetActive(false);
                UFEGameConstants.setKnockoutMatchNumber(0);

                Debug.Log("ko menu");
                // The battle camera is destroyed on each loss path that still finds one.
                if (DefaultBattleGUI.Share.Camera != null)
                {
                    Destroy(DefaultBattleGUI.Share.Camera);
                }
            }
            else
            {

                // An enemyIndex of 8 selects the final-win branch; any other index is a regular
                // knockout win.
                if (UFEBridgeScript.instance.enemyIndex != 8)
                {

                    GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
                    GameConstants.setMatchesWon(GameConstants.MatchesWon);

                    instruction.text = "You knocked out " + UFEBridgeScript.instance.looserName + "!";
                    instruction.GetComponent<Localize>().SetTerm("You knocked out !");
                    instruction.GetComponent<LocalizationParamsManager>().SetParameterValue("Loser", UFEBridgeScript.instance.looserName + "", true);

                    // A knockout win pays a flat 20 coins, and the doubled label reads 40.
                    GameConstants.updateCoins(GameConstants.getCoins() + 20);
                    coinLabel.text = "" + 20;
                    multipleCoinLabel.text = "" + 40;
                    // StarsToSpawn is set before SetActive(true), so the count is in place when
                    // the spawner activates.
                    starsSpawner.GetComponent<StarSpawnManager>().StarsToSpawn = starsAchieved;
                    starsSpawner.SetActive(true);
                    // Advances the stored knockout match so the next battle button continues the
                    // run.
                    UFEGameConstants.setKnockoutMatchNumber(UFEGameConstants.getKnockoutMatchNumber() + 1);
                    nextBattleButton.SetActive(true);
                    repeatBattleButton.SetActive(false);
                }
                else
                {
                    GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
                    GameConstants.setMatchesWon(GameConstants.MatchesWon);

                    instruction.text = "Congrats, you beat Everyone!!!";
                    instruction.GetComponent<Localize>().SetTerm("Congrats, you beat Everyone!!!");
                    KnockoutSummaryManager.descriptionText = "WINNER !!!";
                    Instantiate(Resources.Load("SubMenus/KnockoutEndSummary"));
                    KnockoutSummaryManager.Share.descriptionLabel.GetComponent<Localize>().SetTerm("WINNER !!!");
                    // The final win pays the same flat 20 coins as any knockout win.
                    GameConstants.updateCoins(GameConstants.getCoins() + 20);
                    coinLabel.text = "" + 20;
                    multipleCoinLabel.text = "" + 40;
                    starsSpawner.GetComponent<StarSpawnManager>().StarsToSpawn = starsAchieved;
                    starsSpawner.SetActive(true);
                    // The final won, the next knockout starts the tournament over from match 0.
                    UFEGameConstants.setKnockoutMatchNumber(0);
                    nextBattleButton.SetActive(false);
                    Debug.Log("ko menu");
                }
            }
        }
        else if (UFE.gameMode == GameMode.MapMode)
        {
            nextBattleButton.SetActive(true);
            // Analytics uses a separate event for levels above 20.
            if (GameConstants.MapLevelNo <= 20)
            {
                AnalyticsManager.Instance.LevelStatus(AnalyticsManager.levelState.LEVEL_ENDED, GameConstants.MapLevelNo);

            }
            else
            {
                AnalyticsManager.Instance.LevelStatus(AnalyticsManager.levelState.HIGH_LEVEL_ENDED, GameConstants.MapLevelNo);
            }


            if (UFEBridgeScript.instance.Category == "me")
            {
                GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
                GameConstants.setMatchesWon(GameConstants.MatchesWon);

                // Progress advances only when the cleared level is the newest unlocked one: with 5
                // unlocked, clearing level 5 makes it 6, while replaying level 3 leaves it at 5.
                if (GameConstants.MapLevelNo == GameConstants.getUnlockedItems())
                {
                    GameConstants.setUnlockedItems(GameConstants.getUnlockedItems() + 1);
                }
                // Map wins get their coins only from StarShow, which also fills both coin labels.
                StartCoroutine("StarShow", 0);

                instruction.text = "Level " + GameConstants.MapLevelNo + " cleared!";
                instruction.GetComponent<Localize>().SetTerm("Level Cleared");
                instruction.GetComponent<LocalizationParamsManager>().SetParameterValue("MapLevel", GameConstants.MapLevelNo.ToString(), true);
                Debug.Log("tag unlocked" + GameConstants.isItemUnlocked("tag"));
                // Clearing level 1 the first time unlocks the tag item and reveals the fourth
                // child of the success buttons.
                if ((GameConstants.MapLevelNo == 1) && (GameConstants.isItemUnlocked("tag") == false))
                {
                    Debug.Log("tag unlocked");
                    GameConstants.unlockItem("tag");
                    levelSuccessButtons.transform.GetChild(3).gameObject.SetActive(true);
                }

                // Stars are stored against the level played.
                GameConstants.SetStarsCount(GameConstants.MapLevelNo, starsAchieved);
                starsSpawner.GetComponent<StarSpawnManager>().StarsToSpawn = starsAchieved;
                starsSpawner.SetActive(true);
            }
            else
            {

                AnalyticsManager.Instance.characterDeath(GameConstants.MapLevelNo, GameConstants.getCurrentPlayer());
                GameConstants.MatchesLost = GameConstants.getMatchesLost() + 1;
                GameConstants.setMatchesLost(GameConstants.MatchesLost);

                MainButtons.SetActive(true);
                coinButton.SetActive(false);
                nextBattleButton.SetActive(false);

                instruction.text = "Level - " + GameConstants.MapLevelNo + " Failed";
                instruction.GetComponent<Localize>().SetTerm("Level Failed");
                instruction.GetComponent<LocalizationParamsManager>().SetParameterValue("MapLevel", GameConstants.MapLevelNo.ToString(), true);
                coinLabel.text = "0";
                levelSuccessButtons.SetActive(false);
                if (DefaultBattleGUI.Share.Camera != null)
                {
                    Destroy(DefaultBattleGUI.Share.Camera);
                }
            }
        }
        else if (UFE.gameMode == GameMode.DailyChallenge)
        {
            // dayCheck runs before newDate is read, and that date is stored as a string under
            // PlayDate; the daily counter resets whether the challenge was won or lost.
            EpisodeMenuScript.Share.dayCheck();
            PlayerPrefs.SetString("PlayDate", System.Convert.ToString(EpisodeMenuScript.Share.newDate));
            GameConstants.setDailyCounter(0);
            repeatBattleButton.SetActive(false);
            if (UFEBridgeScript.instance.Category == "me")
            {
                GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
                GameConstants.setMatchesWon(GameConstants.MatchesWon);
                instruction.text = "You WON Today's Challenge!!";
                instruction.GetComponent<Localize>().SetTerm("You WON Today's Challenge!!");
                // A daily win pays 500 coins here plus the star coins from StarShow: with 2 stars
                // the total is 540, though coinLabel shows only StarShow's 40.
                int DailyTokenCount = 500;
                GameConstants.updateCoins(GameConstants.getCoins() + DailyTokenCount);
                starsSpawner.GetComponent<StarSpawnManager>().StarsToSpawn = starsAchieved;
                starsSpawner.SetActive(true);
                StartCoroutine("StarShow", 0);
            }
            else
            {
                AnalyticsManager.Instance.characterDeath(1, GameConstants.getCurrentPlayer());
                GameConstants.MatchesLost = GameConstants.getMatchesLost() + 1;
                GameConstants.setMatchesLost(GameConstants.MatchesLost);
                MainButtons.SetActive(true);
                coinButton.SetActive(false);
                instruction.text = "You Lost Today's Challenge :(";
                instruction.GetComponent<Localize>().SetTerm("You Lost Today's Challenge :(");
                coinLabel.text = "0";
                levelSuccessButtons.SetActive(false);
                if (DefaultBattleGUI.Share.Camera != null)
                {
                    Destroy(DefaultBattleGUI.Share.Camera);
                }
            }
        }
        else
        {
            // Outside the listed modes, Category "me" also selects the win branch.
            nextBattleButton.SetActive(true);
            repeatBattleButton.SetActive(true);
            if (UFEBridgeScript.instance.Category == "me")
            {
                GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
                GameConstants.setMatchesWon(GameConstants.MatchesWon);
                instruction.text = "Well done, you just smashed " + UFEBridgeScript.instance.looserName;
                instruction.GetComponent<Localize>().SetTerm("Well done, you just smashed ");
                instruction.GetComponent<LocalizationParamsManager>().SetParameterValue("Loser", UFEBridgeScript.instance.looserName + "", true);
            }
            else
            {
                AnalyticsManager.Instance.characterDeath(2, GameConstants.getCurrentPlayer());
                // A loss hides next battle again but leaves the repeat button visible.
                nextBattleButton.SetActive(false);
                GameConstants.MatchesLost = GameConstants.getMatchesLost() + 1;
                GameConstants.setMatchesLost(GameConstants.MatchesLost);
                MainButtons.SetActive(true);
                coinButton.SetActive(false);
                levelSuccessButtons.SetActive(false);
                instruction.text = "You lost, better luck next time!";
                instruction.GetComponent<Localize>().SetTerm("You lost, better luck next time!");
            }
        }

        // TagFull is cleared after every branch, whatever the result.
        GameConstants.TagFull = false;
    }
    /// <summary>
    /// Coins from stars: 1 gives 20, 2 gives 40 and 3 gives 80, and the doubled label shows twice
    /// that (3 stars: 80, label 160). Any other count leaves starCoins unchanged, which is 0 on a
    /// fresh instance.
    /// </summary>
    public IEnumerator StarShow()
    {
        // The zero-second wait defers the payout to a later frame.
        yield return new WaitForSeconds(0);
        if (starsAchieved == 1) { starCoins = 20 ; }
        if (starsAchieved == 2) { starCoins = 40 ; }
        if (starsAchieved == 3) { starCoins = 80; }
        GameConstants.updateCoins(GameConstants.getCoins() + starCoins);
        coinLabel.text = "" + starCoins;
        multipleCoinLabel.text = "" + (starCoins * 2);
    }

    /// <summary>
    /// StopSounds runs at once while both clips are scheduled after delayBeforePlayingMusic, so the
    /// stop does not cut off this screen's own music or load sound.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        if (this.music != null)
        {
            UFE.DelayLocalAction(() => { UFE.PlayMusic(this.music); }, this.delayBeforePlayingMusic);
        }

        if (this.stopPreviousSoundEffectsOnLoad)
        {
            UFE.StopSounds();
        }

        if (this.onLoadSound != null)
        {
            UFE.DelayLocalAction(() => { UFE.PlaySound(this.onLoadSound); }, this.delayBeforePlayingMusic);
        }
    }

    /// <summary>
    /// The analytics event is sent either way, but only when a UI-tagged controller exists does it
    /// switch the ad state to OnRewarded and raise DoubleCoinsButton before asking the controller
    /// to change state.
    /// </summary>
    public void WatchVideoAdsClicked()
    {

        AnalyticsManager.Instance.rewarded_watch(AnalyticsManager.rewardedstate.FREE_COINS, -1, -1);
        Debug.Log("Watch Video Ad");
        GameObject adController = GameObject.FindGameObjectWithTag("UI");
        if (adController !=null)
        { AdConstants.currentState = AdConstants.States.OnRewarded;
            GameConstants.DoubleCoinsButton = true;
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState(); }
    }
    public void viewLastRecording()
    {
    }

    public void RateUsButtonClicked()
    {
        AnalyticsManager.Instance.rateus();
        // Opens a store listing URL built from AdConstants.packageName.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + AdConstants.packageName);
    }
    /// <summary>
    /// Hides the other two collect choices; on a win it plays the collect effect under the first
    /// button and starts HideButtons, while on a loss nothing further happens.
    /// </summary>
    public void CollectCoins()
    {
        coinsMultiple = false;
        levelSuccessButtons.transform.GetChild(1).gameObject.SetActive(false);
        levelSuccessButtons.transform.GetChild(2).gameObject.SetActive(false);
        if (UFEBridgeScript.instance.Category == "me")
        {
            levelSuccessButtons.transform.GetChild(0).GetChild(0).gameObject.GetComponent<CoinCollectFx>().ButtonPressed();
            StartCoroutine("HideButtons");
        }
    }
    /// <summary>
    /// After a two-second wait for the coin effect, refreshes the header coin count and swaps the
    /// success buttons for MainButtons. It offers the rating dialog only to users who have not
    /// rated, whose Category is "me" and whose MapLevelNo is above 2.
    /// </summary>
    IEnumerator HideButtons()
    {
        yield return new WaitForSeconds(2);

        GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();

        MainButtons.SetActive(true);
        levelSuccessButtons.SetActive(false);
        if (!ControllerScript.hasUserRatedApp() && UFEBridgeScript.instance.Category == "me" && GameConstants.MapLevelNo > 2)
        {

            Instantiate(Resources.Load("SubMenus/5StarRatingDialog"));
        }
    }

    /// <summary>
    /// Mirrors CollectCoins for the second button, but runs the effect and HideButtons without
    /// checking Category.
    /// </summary>
    public void CollectCoinsMultiple()
    {
        coinsMultiple = true;
        levelSuccessButtons.transform.GetChild(0).gameObject.SetActive(false);
        levelSuccessButtons.transform.GetChild(2).gameObject.SetActive(false);
        levelSuccessButtons.transform.GetChild(1).GetChild(0).gameObject.GetComponent<CoinCollectFx>().ButtonPressed();
        StartCoroutine("HideButtons");
    }

    /// <summary>
    /// Enables the coins object's audio only when sound is on, then refreshes the header coin count
    /// in either case.
    /// </summary>
    public void SoundOn()
    {
        if (ControllerScript.isSoundOn())
        {
            coins.GetComponent<AudioSource>().enabled = true;
        }
        GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();

    }
    public void AdsBlock()
    {
        IAPGameConstants.IAP_NoAds();
    }
    public void CoinsVideoClicked()
    {
        Instantiate(Resources.Load("SubMenus/CoinsVideoDialog"));
    }

    #endregion
}
