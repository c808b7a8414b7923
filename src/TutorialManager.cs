/*
 * Runs a scripted in-fight tutorial, using the string field ButtonName as a step marker that
 * Update polls every frame. Start runs either INIT, which hides controls and sets up the first
 * step, or ActiveFalse, which restores the controls and deactivates this object. On map level 1
 * the steps are joystick, the first attack button, Block, Combo and then FinishOpponent. On level
 * 2, INIT goes straight to TagPress and then FinishOpponent. DoneBlock, FinishOpponent and
 * BlockedOpponent change ButtonName or a guard flag before their first wait, so the Update check
 * that started them stops matching.
 */
using System.Collections;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public GameObject Opponent;
    public GameObject Player;
    public GameObject Block;
    public GameObject StaminaMsgBg;
    public float timeOfFirstButton;
    public float CurrentGauge;
    public bool firstButtonPressed;
    public bool reset;
    /// <summary>
    /// False until BlockedOpponent runs. It switches the Block step from waiting for a standing
    /// light punch to waiting for a high block pose.
    /// </summary>
    public bool BlockEnable;
    public GameObject CFButtons;
    public GameObject ObjectComboBtn;
    public GameObject[] ComboButtons;
    public GameObject joystick;
    public GameObject[] BasicButtons;
    /// <summary>
    /// Static handle to the most recent instance, set in Awake.
    /// </summary>
    public static TutorialManager Share;
    public Image arrowUp, arrowDown, arrowLeft, arrowRight;
    public Image blockArrow;
    public Image staminaArrow;
    /// <summary>
    /// Current tutorial step. Update compares it with "joystick", the name of BasicButtons[1],
    /// "Block", "Combo", "Finish" and "TagPress"; "end" matches none of them.
    /// </summary>
    public string ButtonName;
    public Text[] TutorialButtonText;

    /// <summary>
    /// Next free slot in ComboButtons while INIT collects combo buttons. INIT does not reset it, so
    /// a second collection on the same instance continues after the first.
    /// </summary>
    int comboindex = 0;
    /// <summary>
    /// FinishOpponent sets this to 1. The Combo and Finish checks in Update only start
    /// FinishOpponent while it is 0.
    /// </summary>
    int finishCounter = 0;
    int comboCounter = 0;

    private bool ObjectTxtOn = true;
    public bool tutorialCheck = true;

    public bool attackButtonUsed;
    public GameObject attackButtons;
    public GameObject comboArrow;

    public GameObject tagArrow;
    // Use this for initialization
    private void Awake()
    {
        Share = this;
    }

    void Start()
    {
        // Finds the tag button if GameConstants does not already hold it. Its first child is shown
        // only when the "tag" item is unlocked.
        if (GameConstants.TagButton == null)
        {
            GameConstants.TagButton = GameObject.FindGameObjectWithTag("TagBtn");
        }
        if (GameConstants.isItemUnlocked("tag") == false)
        {
            GameConstants.TagButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            GameConstants.TagButton.transform.GetChild(0).gameObject.SetActive(true);
        }
        Block = GameObject.FindGameObjectWithTag("BlockButton");
        // Hides the prompt texts first; TutorialButtonText needs at least 11 entries, indices 0 to
        // 10.
        for (int i = 0; i < 11; i++)
        {
            TutorialButtonText[i].enabled = false;
        }

        blockArrow.enabled = false;
        staminaArrow.enabled = false;
        arrowRight.enabled = false;
        arrowLeft.enabled = false;
        arrowUp.enabled = false;
        arrowDown.enabled = false;
        comboArrow.SetActive(false);
        // The tutorial is switched on only for the first map level in map mode, and only when the
        // current player id is 17 or 18.
        if (GameConstants.MapLevelNo == 1 && UFE.gameMode == GameMode.MapMode)
        {
            if (GameConstants.getCurrentPlayer() == 17 ||
            GameConstants.getCurrentPlayer() == 18)
            {
                GameConstants.tutorialOn = true;
            }
        }

        // Exactly one of INIT or ActiveFalse is started per fight. The level 2 (tag) tutorial
        // needs the tag unlocked.
        bool tutorialStarted = false;
        if (GameConstants.MapLevelNo == 1 || (GameConstants.MapLevelNo == 2 && GameConstants.isItemUnlocked("tag")))
        {

            if (GameConstants.tutorialOn && UFE.gameMode == GameMode.MapMode)
            {

                if (GameConstants.getCurrentPlayer() == 17 ||
                GameConstants.getCurrentPlayer() == 18)
                {
                    Debug.Log(ButtonName.ToString() + "    player issssssssssssssssssssssssssss  initttttttttttttt" + GameConstants.tutorialOn);
                    StartCoroutine("INIT");
                    tutorialStarted = true;
                }
            }
        }
        if (!tutorialStarted)
        {
            Debug.Log(ButtonName + "   player issssssssssssssssssssssssssss  ActiveFalse  " + GameConstants.tutorialOn);
            StartCoroutine("ActiveFalse");
        }
        // Set after the coroutine is started. INIT waits 0.4 seconds before doing anything, so its
        // steps see "joystick" as the starting step.
        ButtonName = "joystick";


    }

    // Update is called once per frame
    void Update()
    {
        // Subtracting 16 limits these checks to player ids below 19. For example, id 17 gives 1
        // and passes, while id 19 gives 3 and fails.
        if (GameConstants.MapLevelNo == 2 && GameConstants.getCurrentPlayer() - 16 < 3)
        {
            if (ButtonName == "TagPress")
            {
                if (Player != null)
                {
                    if (Player.transform.GetComponent<ControlsScript>().currentMove != null)
                    {
                        // Either tag move counts as pressing tag. FinishOpponent sets ButtonName
                        // to "end" before its first wait, so it is not started again on later
                        // frames.
                        if (Player.transform.GetComponent<ControlsScript>().currentMove.name.StartsWith("DashBackTag") ||
                    Player.transform.GetComponent<ControlsScript>().currentMove.name.StartsWith("TagStart"))
                        {
                            Debug.Log("Update..........");
                            StartCoroutine("FinishOpponent");
                        }
                    }
                }
            }
        }
        if (GameConstants.MapLevelNo == 1 && GameConstants.getCurrentPlayer() - 16 < 3)
        {
            if (ButtonName == "Combo")
            {
                if (Opponent != null)
                {
                    // The combo step ends as soon as the opponent is stunned or blocking.
                    if (Opponent.transform.GetComponent<ControlsScript>().currentSubState == SubStates.Stunned ||
                                        Opponent.transform.GetComponent<ControlsScript>().currentSubState == SubStates.Blocking)
                    {
                        if (finishCounter == 0)
                        {
                            StartCoroutine("FinishOpponent");
                        }
                    }
                }
            }
        }
        if (GameConstants.MapLevelNo == 1 && GameConstants.getCurrentPlayer() - 16 < 3)
        {
            // Each arrow hint is hidden once its axis reaches full deflection, 1 or -1; partial
            // tilts leave it shown.
            if (CF2Input.GetAxis("P1KeyboardHorizontal") == 1)
            {
                arrowRight.enabled = false;
            }
            if (CF2Input.GetAxis("P1KeyboardHorizontal") == -1)
            {
                arrowLeft.enabled = false;
            }
            if (CF2Input.GetAxis("P1KeyboardVertical") == 1)
            {
                arrowUp.enabled = false;
            }
            if (CF2Input.GetAxis("P1KeyboardVertical") == -1)
            {
                arrowDown.enabled = false;
            }
            // When all four arrow hints are gone, the step changes to the name of the first attack
            // button.
            if (arrowUp.enabled == false && arrowDown.enabled == false && arrowLeft.enabled == false
            && arrowRight.enabled == false
            && ButtonName == "joystick")   //Combo button1
            {
                if (BasicButtons[1] != null)
                {
                    ButtonName = BasicButtons[1].name;
                }

                TutorialButtonText[0].enabled = false;
            }

            // The null check on BasicButtons[1] keeps this comparison from failing while that slot
            // is empty.
            if (ButtonName != null && BasicButtons[1] != null && ButtonName == BasicButtons[1].name)
            {
                StartCoroutine("Button1");
            }

            if (ButtonName == "Block")
            {
                if (!BlockEnable)
                {
                    // attackButtonUsed is set as BlockedOpponent starts, so it starts only once.
                    if (!attackButtonUsed && Player.transform.GetComponent<ControlsScript>().currentMove != null)
                    {
                        Debug.Log("currentMove....  " + Player.transform.GetComponent<ControlsScript>().currentMove.name);
                        if (Player.transform.GetComponent<ControlsScript>().currentMove.name == "PunchStandingLight")
                        {
                            StartCoroutine("BlockedOpponent");
                        }
                    }
                }
                else
                {
                    // Once the block prompt is up, holding a high block finishes the step.
                    if (Player.transform.GetComponent<ControlsScript>().currentBasicMove == BasicMoveReference.BlockingHighPose)
                    {
                        StartCoroutine("DoneBlock");
                    }
                }
            }
            if (ButtonName == "Finish")
            {
                if (Player != null)
                {
                    if (Player.transform.GetComponent<ControlsScript>().currentSubState == SubStates.Blocking)
                    {
                        if (finishCounter == 0)
                        {
                            StartCoroutine("FinishOpponent");
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits one second, then shows the first attack button and its prompt and advances to the
    /// Block step.
    /// </summary>
    public IEnumerator Button1()
    {
        yield return new WaitForSeconds(1f);
        BasicButtons[1].SetActive(true);
        TutorialButtonText[1].enabled = true;
        ButtonName = "Block";
    }
    /// <summary>
    /// Runs after the player's standing light punch. A second later it lets the CPU drive player 2,
    /// shows the block prompt, button and arrow, and sets BlockEnable so Update waits for a block.
    /// </summary>
    public IEnumerator BlockedOpponent()
    {
        attackButtonUsed = true;
        yield return new WaitForSeconds(1f);
        TutorialButtonText[1].enabled = false;
        StartCoroutine("OpponentStart");
        TutorialButtonText[5].enabled = true;

        Block.transform.GetChild(0).gameObject.SetActive(true);
        blockArrow.enabled = true;

        BlockEnable = true;
        yield return new WaitForSeconds(0f);
    }
    /// <summary>
    /// Shows the three combo bases and gauge meters and sets all three player-1 gauges to 500. It
    /// then takes player 2 off the CPU and moves to the Combo step.
    /// </summary>
    public IEnumerator DoneBlock()
    {
        for (int i = 0; i < 3; i++)
        {
            ComboManager.Share.comboBase[i].SetActive(true);
        }

        DefaultBattleGUI.Share.player1GUI.gaugeMeter.enabled = true;
        DefaultBattleGUI.Share.player1GUI.gaugeMeter1.enabled = true;
        DefaultBattleGUI.Share.player1GUI.gaugeMeter2.enabled = true;

        UFE.config.player1Character.currentGaugePoints = 500f;
        UFE.config.player1Character.currentGaugePoints1 = 500f;
        UFE.config.player1Character.currentGaugePoints2 = 500f;

        StartCoroutine("OpponentStop");
        ButtonName = "Combo";
        // WaitForSeconds(0) still defers the rest to a later frame, so the block prompt is swapped
        // for the combo prompt only after the step has changed.
        yield return new WaitForSeconds(0f);
        TutorialButtonText[5].enabled = false;

        blockArrow.enabled = false;
        TutorialButtonText[7].enabled = true;

        comboArrow.SetActive(true);
    }
    /// <summary>
    /// Ends the tutorial. The total delay before ActiveFalse runs is 0.5 + 1 + 2 = 3.5 seconds on
    /// level 1, and 1 + 1 + 1 + 2 = 5 seconds on level 2.
    /// </summary>
    public IEnumerator FinishOpponent()
    {
        // Set before any wait so the Update checks that start this coroutine stop matching.
        ButtonName = "end";
        if (GameConstants.MapLevelNo == 2)
        {
            GameConstants.tutorialOn = false;
        }

        TutorialButtonText[5].enabled = false;
        TutorialButtonText[6].enabled = false;
        TutorialButtonText[7].enabled = false;
        TutorialButtonText[9].enabled = false;
        tagArrow.SetActive(false);
        TutorialButtonText[10].enabled = false;

        comboArrow.SetActive(false);
        blockArrow.enabled = false;

        finishCounter = 1;
        if (GameConstants.MapLevelNo == 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        TutorialButtonText[8].enabled = true;
        BlockEnable = true;

        yield return new WaitForSeconds(1f);

        if (GameConstants.MapLevelNo == 2)
        {
            yield return new WaitForSeconds(1f);
            // Hides the button of the combo in the slot before comboSeqNo; ComboManager keeps combo
            // n at ComboButtons[n - 1].
            if (GameConstants.getunlockComboSelect(GameConstants.comboSeqNo - 1) != 0)
            {
                ComboManager.Share.ComboButtons[GameConstants.getunlockComboSelect(GameConstants.comboSeqNo - 1) - 1].SetActive(false);
            }
            // Empties the combo slider and main gauge, then hands player 2 back to the CPU.
            ComboManager.Share.ComboSlider.value = 0f;
            UFE.config.player1Character.currentGaugePoints = 0f;
            StartCoroutine("OpponentStart");
            Debug.Log("enemy start here");
        }

        yield return new WaitForSeconds(2);

        TutorialButtonText[8].enabled = false;
        ActiveFalse();
    }
    /// <summary>
    /// Level-2 step that shows the tag prompt and arrow and makes Update wait for a tag move.
    /// Nothing follows the final one-second wait.
    /// </summary>
    public IEnumerator TagBtnHighlight()
    {
        Debug.Log("TagBtn............");
        TutorialButtonText[9].enabled = true;
        ButtonName = "TagPress";
        tagArrow.SetActive(true);

        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Restores the normal controls. It refills the combo container and BasicButtons[1] to [4] by
    /// the tags "Button1" to "Button4", shows the block button, hides the remaining prompts and
    /// arrows, and turns tutorialOn off.
    /// </summary>
    public void ActiveFalse()
    {
        CFButtons = GameObject.FindGameObjectWithTag("ComboButton");
        for (int i = 1; i < 5; i++)
        {
            BasicButtons[i] = GameObject.FindGameObjectWithTag("Button" + i);
        }
        Block.transform.GetChild(0).gameObject.SetActive(true);
        TutorialButtonText[4].enabled = false;
        TutorialButtonText[5].enabled = false;
        TutorialButtonText[6].enabled = false;
        TutorialButtonText[7].enabled = false;
        TutorialButtonText[9].enabled = false;
        TutorialButtonText[10].enabled = false;
        tagArrow.SetActive(false);

        staminaArrow.enabled = false;

        GameConstants.tutorialOn = false;
        // Deactivating the object stops Update and the coroutines running on this object.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// After a 0.4-second delay, finds both fighters by the names "Player1" and "Player2", pauses
    /// the round timer and takes player 2 off CPU control before the level-specific setup.
    /// </summary>
    public IEnumerator INIT()
    {
        yield return new WaitForSeconds(0.4f);
        tagArrow.SetActive(false);
        CFButtons = GameObject.FindGameObjectWithTag("ComboButton");
        attackButtons = GameObject.FindGameObjectWithTag("AttackButtons");

        for (int i = 1; i < 5; i++)
        {
            // The four children of the AttackButtons object fill BasicButtons[1] to [4] in order,
            // so the first child becomes the button for the first-button step.
            BasicButtons[i] = attackButtons.transform.GetChild(i - 1).gameObject;
            BasicButtons[i].SetActive(true);
        }



        Opponent = GameObject.Find("Player2");
        Player = GameObject.Find("Player1");

        UFE.PauseTimer();
        UFE.SetCPU(2, false);
        // Level 2 leaves the attack buttons shown, hides the block button and goes straight to the
        // tag step.
        if (GameConstants.MapLevelNo == 2)
        {
            Debug.Log("TagBtn............2");
            Block.transform.GetChild(0).gameObject.SetActive(false);
            StartCoroutine("TagBtnHighlight");
        }
        if (GameConstants.MapLevelNo == 1)
        {
            for (int i = 0; i < 3; i++)
            {
                ComboManager.Share.comboBase[i].SetActive(false);
            }
            DefaultBattleGUI.Share.player1GUI.gaugeMeter.enabled = false;
            DefaultBattleGUI.Share.player1GUI.gaugeMeter1.enabled = false;
            DefaultBattleGUI.Share.player1GUI.gaugeMeter2.enabled = false;
            joystick = GameObject.FindGameObjectWithTag("joystick");
            GameConstants.TagButton.transform.GetChild(0).gameObject.SetActive(false);
            Block.transform.GetChild(0).gameObject.SetActive(false);

            // On level 1 the attack buttons just shown are hidden again, leaving only the joystick
            // and the arrow hints.
            for (int i = 1; i < 5; i++)
            {
                BasicButtons[i].SetActive(false);
            }


            arrowRight.enabled = true;
            arrowLeft.enabled = true;
            arrowUp.enabled = true;
            arrowDown.enabled = true;
            TutorialButtonText[0].enabled = true;


            finishCounter = 0;
            comboCounter = 0;
            CFButtons = GameObject.FindGameObjectWithTag("ComboButton");
            // Only children named exactly "ComboButton" are stored and hidden, and ComboButtons
            // must have room for all of them.
            foreach (Transform comboBtn in CFButtons.transform)
            {
                if (comboBtn.name == "ComboButton")
                {
                    ComboButtons[comboindex] = comboBtn.gameObject;
                    ComboButtons[comboindex].SetActive(false);
                    comboindex++;
                }
            }
            // After two seconds the timer is paused again and the joystick's third child is shown.
            yield return new WaitForSeconds(2f);
            UFE.PauseTimer();
            joystick.transform.GetChild(2).gameObject.SetActive(true);
        }
        // BasicButtons needs at least six slots; slot 5 holds the pause button, shown on both
        // levels.
        BasicButtons[5] = GameObject.FindGameObjectWithTag("pauseButton");
        BasicButtons[5].SetActive(true);

    }

    /// <summary>
    /// Started by name from BlockedOpponent and FinishOpponent to hand player 2 to the CPU.
    /// </summary>
    public void OpponentStart()
    {
        UFE.SetCPU(2, true);
    }

    /// <summary>
    /// Started by name from DoneBlock to take player 2 off CPU control.
    /// </summary>
    public void OpponentStop()
    {
        UFE.SetCPU(2, false);
    }
}
