/*
 * Shows one fighter's model with life and stamina bars and lets the player spend coins to raise
 * them. Start picks which fighter is being edited, loads its prefab from Resources under
 * PlayerPostion, and copies that fighter's stored values into GameConstants.playerLife and
 * playerStamina. addPower and addStamina raise those values, write them back to the same storage
 * slot Start read from, charge coins, refresh the header and run the Coins coroutine. While that
 * coroutine runs, the active coins object blocks further taps. okBtnClicked saves the choice and
 * leaves after a one-second delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UpdateMenuScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the open screen; a newer instance replaces it.
    /// </summary>
    public static UpdateMenuScript Share;
    public GameObject Player, PlayerPostion;

    public GameObject coins, coinText;
    private Transform mainCamera;
    private Vector3 camInit, camFace, camShirt, camLegs;
    public Image ownPower, ownGauge;

    /// <summary>
    /// fighterNumber picks both the prefab under Players and the animator Blend value.
    /// </summary>
    int life, fighterNumber;
    float stamina;

    Animator animStamina, animPower;

    public void Awake()
    {
        Share = this;
    }
    void Start()
    {
        HeaderMenuListener.Share.ChangeAvatar();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        camInit = mainCamera.transform.position;
        camFace = new Vector3(-1.5f, 8f, -15f);
        camShirt = new Vector3(-1.5f, 7f, -15f);
        camLegs = new Vector3(-1.5f, 4f, -15f);


        // There are three ways to pick the fighter. In versus mode, updatePlayer chooses the
        // current player or player 2; otherwise button number 0 means the current player and any
        // other value means the UserProfileData button.
        if (GameConstants.GetVersus())
        {
            if (VersusMenuListener.Share.updatePlayer)
            {
                // Stored player IDs are offset by 16 from prefab numbers: a current player of 18
                // loads Players/2.
                fighterNumber = GameConstants.getCurrentPlayer() - 16;
            }
            else
            {
                fighterNumber = GameConstants.getCurrentPlayer2() - 16;
            }
            Player = Instantiate(Resources.Load("Players/" + fighterNumber)) as GameObject;
        }
        else
        {
            if (GameConstants.GetButtonNum() == 0)
            {
                fighterNumber = GameConstants.getCurrentPlayer() - 16;
                Player = Instantiate(Resources.Load("Players/" + fighterNumber)) as GameObject;
            }
            else
            {
                Debug.Log("HEREEEEEEEEEEEEEEEEEEEE");
                // Here the button number itself is the prefab number, with no offset.
                fighterNumber = UserProfileData.Share.buttonNumber;
                Player = Instantiate(Resources.Load("Players/" + UserProfileData.Share.buttonNumber)) as GameObject;
            }

        }
        // Parented first so that the local position, scale and rotation below are relative to
        // PlayerPostion.
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0f, 0f, 0f);
        Player.transform.localScale = new Vector3(4000f, 4000f, 4000f);
        
        Animator animator = Player.GetComponent<Animator>();

        // Every fighter shares one animator controller, and Blend is set from the fighter number,
        // e.g. fighter 2 gives Blend 1.
        animator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
        
        animator.SetFloat("Blend", fighterNumber - 1);
        animator.Play("PlayAction");
        Player.transform.localRotation = Quaternion.Euler(0f,140f,0f);

        // UFEBridgeScript.instance must exist when this screen starts.
        UFEBridgeScript.instance.setCameraToInitialPosition();
        // This branch structure mirrors the one that chose the prefab, so the values read belong
        // to the fighter shown.
        if (GameConstants.GetVersus())
        {
            if (VersusMenuListener.Share.updatePlayer)
            {
                GameConstants.playerLife = GameConstants.getHealth(GameConstants.getCurrentPlayer());
                GameConstants.playerStamina = GameConstants.getStamina(GameConstants.getCurrentPlayer());
            }
            else
            {
                
                GameConstants.playerLife = GameConstants.getHealthPartner(GameConstants.getCurrentPlayer2());
                GameConstants.playerStamina = GameConstants.getStaminaPartner(GameConstants.getCurrentPlayer2());
            }
        }
        else
        {
            if (GameConstants.GetButtonNum() == 0)
            {
                Debug.Log("//////////////////////Button == 0");
                GameConstants.playerLife = GameConstants.getHealth(GameConstants.getCurrentPlayer());
                GameConstants.playerStamina = GameConstants.getStamina(GameConstants.getCurrentPlayer());
            }
            else
            {
                Debug.Log("//////////////////////Button not 0");

                // Buttons above 7 read partner storage, both keyed by button plus 16: button 9
                // reads getHealthPartner(25), and button 3 reads getHealth(19). addPower and
                // addStamina use the same split.
                if (UserProfileData.Share.buttonNumber > 7)
                {
                    GameConstants.playerLife = GameConstants.getHealthPartner(UserProfileData.Share.buttonNumber + 16);
                    GameConstants.playerStamina = GameConstants.getStaminaPartner(UserProfileData.Share.buttonNumber + 16);
                }
                else
                {
                    GameConstants.playerLife = GameConstants.getHealth(UserProfileData.Share.buttonNumber + 16);
                    GameConstants.playerStamina = GameConstants.getStamina(UserProfileData.Share.buttonNumber + 16);
                }
            }

        }
        Debug.Log("Rowan..........................." + GameConstants.playerLife);
        // Bars are fractions of 1750 life and 70 stamina: life 875 fills half the bar, and so does
        // stamina 35.
        ownPower.fillAmount = GameConstants.playerLife / 1750f;
        ownGauge.fillAmount = GameConstants.playerStamina / 70f;
        // Each bar's Animator receives the Flow flag while a purchase animation plays.
        animStamina = ownGauge.GetComponent<Animator>();
        animPower = ownPower.GetComponent<Animator>();

    }

    public delegate void OnClickEvent();

    public void backButtonClicked()
    {
        // In versus mode no menu is loaded here; the root is destroyed either way, closing this
        // whole screen hierarchy.
        if (!GameConstants.GetVersus())
        {
            Instantiate(Resources.Load("Menus/PlayerSelectionMenu"));
        }
        Destroy(transform.root.gameObject);
    }

    public void MainMenu()
    {
        if (!GameConstants.GetVersus())
        {
            Instantiate(Resources.Load("Menus/MainMenu"));
        }
        Destroy(transform.root.gameObject);
    }

    public void addStamina()
    {

        // coins is active only while the Coins coroutine runs, about 1.1 seconds, so taps during
        // the animation are ignored. A full bar also ignores taps without showing the coins
        // dialog.
        if (!coins.activeSelf)
        {
            Debug.Log("Stamina:" + GameConstants.playerStamina + " Coins:" + GameConstants.getCoins());
            if (ownGauge.fillAmount < 1)
            {
                // Costs 100 coins for 3 stamina. The limit is checked before adding, so the stored
                // value can pass 70, e.g. 69 becomes 72, while the bar simply shows full.
                if ((GameConstants.getCoins() >= 100) && (GameConstants.playerStamina < 70))
                {
                    GameConstants.playerStamina = GameConstants.playerStamina + 3;

                    Debug.Log("/////////////////////maxGaugePoints   " + GameConstants.playerStamina);

                    // The value is written back to the same slot Start read from, and the bar is
                    // then reloaded from storage; in versus mode the versus menu's matching gauge
                    // is updated too.
                    if (GameConstants.GetVersus())
                    {
                        if (VersusMenuListener.Share.updatePlayer)
                        {
                            GameConstants.setStamina(GameConstants.getCurrentPlayer(), GameConstants.playerStamina);
                            ownGauge.fillAmount = (GameConstants.getStamina(GameConstants.getCurrentPlayer()) / 70f);
                            VersusMenuListener.Share.ownGauge.fillAmount = (GameConstants.getStamina(GameConstants.getCurrentPlayer()) / 70f);
                        }
                        else
                        {
                            GameConstants.setStaminaPartner(GameConstants.getCurrentPlayer2(), GameConstants.playerStamina);
                            ownGauge.fillAmount = (GameConstants.getStaminaPartner(GameConstants.getCurrentPlayer2()) / 70f);
                            VersusMenuListener.Share.ownPartnerGauge.fillAmount = (GameConstants.getStaminaPartner(GameConstants.getCurrentPlayer2()) / 70f);
                        }
                    }
                    else
                    {
                        if (GameConstants.GetButtonNum() == 0)
                        {
                            GameConstants.setStamina(GameConstants.getCurrentPlayer(), GameConstants.playerStamina);
                            ownGauge.fillAmount = (GameConstants.getStamina(GameConstants.getCurrentPlayer()) / 70f);
                        }
                        else
                        {
                            if (UserProfileData.Share.buttonNumber > 7)
                            {
                                GameConstants.setStaminaPartner(UserProfileData.Share.buttonNumber + 16, GameConstants.playerStamina);
                                ownGauge.fillAmount = (GameConstants.getStaminaPartner(UserProfileData.Share.buttonNumber + 16) / 70f);
                            }
                            else
                            {
                                GameConstants.setStamina(UserProfileData.Share.buttonNumber + 16, GameConstants.playerStamina);
                                ownGauge.fillAmount = (GameConstants.getStamina(UserProfileData.Share.buttonNumber + 16) / 70f);
                            }
                        }

                    }
                    // Coins are only taken after the new value is stored, and the header is found
                    // by its tag to show the new total.
                    GameConstants.updateCoins(GameConstants.getCoins() - 100);
                    GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();
                    // Started by name, so the string must match the Coins method; the cost is
                    // passed for the -100 label.
                    StartCoroutine("Coins", 100);
                    animStamina.SetBool("Flow", true);
                    AnalyticsManager.Instance.rewarded_watch(AnalyticsManager.rewardedstate.POWER_INCREASE,-1,-1);
                }
                else
                {
                    // Reached when coins are short or stamina is already at 70 or more;
                    // requiredCoins is the shortfall, e.g. with 40 coins it is 60.
                    Instantiate(Resources.Load("SubMenus/CoinsAlertDialog"));
                    CoinsAlertDialog.requiredCoins = 100 - GameConstants.getCoins();
                }
            }
        }
    }

    public void addPower()
    {
        if (!coins.activeSelf)
        {
            Debug.Log("Life:" + GameConstants.playerLife + " Coins:" + GameConstants.getCoins());
            if (ownPower.fillAmount < 1)
            {
                // Costs 50 coins for 100 life, with the same check-before-add rule: 1700 life
                // becomes 1800.
                if ((GameConstants.getCoins() >= 50) && (GameConstants.playerLife < 1750))
                {
                    GameConstants.playerLife = GameConstants.playerLife + 100;
                    if (GameConstants.GetVersus())
                    {
                        if (VersusMenuListener.Share.updatePlayer)
                        {
                            GameConstants.setHealth(GameConstants.getCurrentPlayer(), GameConstants.playerLife);
                            ownPower.fillAmount = (GameConstants.getHealth(GameConstants.getCurrentPlayer()) / 1750f);
                            VersusMenuListener.Share.ownhealth.fillAmount = (GameConstants.getHealth(GameConstants.getCurrentPlayer()) / 1750f); ;
                        }
                        else
                        {
                            GameConstants.setHealthPartner(GameConstants.getCurrentPlayer2(), GameConstants.playerLife);
                            ownPower.fillAmount = (GameConstants.getHealthPartner(GameConstants.getCurrentPlayer2()) / 1750f);
                            VersusMenuListener.Share.ownPartnerhealth.fillAmount = (GameConstants.getHealthPartner(GameConstants.getCurrentPlayer2()) / 1750f); ;
                        }
                    }
                    else
                    {
                        if (GameConstants.GetButtonNum() == 0)
                        {
                            GameConstants.setHealth(GameConstants.getCurrentPlayer(), GameConstants.playerLife);
                            ownPower.fillAmount = (GameConstants.getHealth(GameConstants.getCurrentPlayer()) / 1750f);
                        }
                        else
                        {
                            if (UserProfileData.Share.buttonNumber > 7)
                            {
                                GameConstants.setHealthPartner(UserProfileData.Share.buttonNumber + 16, GameConstants.playerLife);
                                ownPower.fillAmount = (GameConstants.getHealthPartner(UserProfileData.Share.buttonNumber + 16) / 1750f);
                            }
                            else
                            {
                                GameConstants.setHealth(UserProfileData.Share.buttonNumber + 16, GameConstants.playerLife);
                                ownPower.fillAmount = (GameConstants.getHealth(UserProfileData.Share.buttonNumber + 16) / 1750f);
                            }
                        }
                    }
                    GameConstants.updateCoins(GameConstants.getCoins() - 50);
                    GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();
                    // Shows -50 and clears both Flow flags when done.
                    StartCoroutine("Coins", 50);
                    animPower.SetBool("Flow", true);
                    AnalyticsManager.Instance.rewarded_watch(AnalyticsManager.rewardedstate.HEALTH_INCREASE,-1,-1);
                }
                else
                {
                    Instantiate(Resources.Load("SubMenus/CoinsAlertDialog"));
                    CoinsAlertDialog.requiredCoins = 50 - GameConstants.getCoins();
                }
            }
        }
    }

    public void okBtnClicked()
    {
        // Saves the player name under tempPlayerName before leaving.
        PlayerPrefs.SetString("tempPlayerName", GameConstants.getPlayerName());
        PlayerPrefs.Save();
        if (GameObject.FindGameObjectWithTag("Header") != null)
        {
            GameObject.FindGameObjectWithTag("Header").GetComponent<HeaderMenuListener>().updateCoins();
        }

        if (GameConstants.GetVersus())
        {
            // Leaves via Invoke after one second; the method names are strings, so renaming
            // backButtonClicked or MainMenu breaks these calls without a compile error.
            Invoke("backButtonClicked", 1f);
        }
        else if (GameConstants.GetButtonNum() != 0)
        {
            Debug.Log("///////////////////// " + GameConstants.GetButtonNum());
            // Same split as in Start but using GameConstants.GetButtonNum: above 7 the fighter is
            // saved as player 2, else as the current player, both with the 16 offset, e.g. button
            // 3 saves 19.
            if(GameConstants.GetButtonNum() > 7)
            {
                GameConstants.saveCurrentPlayer2(GameConstants.GetButtonNum() + 16);
            }
            else
            {
                GameConstants.saveCurrentPlayer(GameConstants.GetButtonNum() + 16);
            }
            // Refreshed after saving so the header shows the newly chosen fighter.
            HeaderMenuListener.Share.ChangeAvatar();
            Invoke("backButtonClicked", 1f);
        }
        else
        {
            if (GameConstants.GetButtonNum() == 0)
            {
                Invoke("MainMenu", 1f);
            }
        }
    }

    /// <summary>
    /// Timeline: the coins appear, after 0.5 s their sound is enabled if sound is on, and after
    /// another 0.1 s the cost label shows. After 0.5 s more, coins and label hide, which lets
    /// addPower and addStamina act again, and both Flow flags are cleared.
    /// </summary>
    IEnumerator Coins(int c)
    {
        coins.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        if (ControllerScript.isSoundOn())
        {
            coins.GetComponent<AudioSource>().enabled = true;
        }
        yield return new WaitForSeconds(0.1f);
        coinText.GetComponent<Text>().text = "-" + c.ToString();
        coinText.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        coins.SetActive(false);
        coinText.SetActive(false);
        animStamina.SetBool("Flow", false);
        animPower.SetBool("Flow", false);
    }

}
