/*
 * Runs the combo-selection screen. Start colours each selectable cell from saved GameConstants
 * state, moves saved combos into the three final slots, and builds a tutorial layout when the
 * "FirstPlay" preference is 1. The player drags combos into the final slots, buys single combos
 * for coins or all combos through an IAP call, and opens a preview prefab that reads buttonNumber
 * and PlayerMoves through the static Share reference. DoneButtonClicked saves the slots, writes
 * slot numbers into PlayerMoves and moves on to the menu chosen by GameConstants.modeId, while
 * back returns to the menu that mode came from.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;




public class ComboSelectionMenuListener : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by ComboShowListener, so the preview only works while this instance is
    /// alive and was the last one to wake.
    /// </summary>
    public static ComboSelectionMenuListener Share;
    /// <summary>
    /// Indexed by combo number minus one. DoneButtonClicked writes movenumber here, and the preview
    /// reads the animationClip and opponentOverride.
    /// </summary>
    public MoveInfo[] PlayerMoves;
    /// <summary>
    /// One-based combo number parsed from the clicked button's name. The preview subtracts one for
    /// PlayerMoves but indexes comboPrice with it directly.
    /// </summary>
    public int buttonNumber;
    /// <summary>
    /// The three target slots. A slot counts as filled when it has more than one child, and child 0
    /// is then the dropped item whose name is the combo number.
    /// </summary>
    public GameObject[] finalCells;
    /// <summary>
    /// Cell i holds combo i+1, and its child 1 is the lock overlay that unlocking hides.
    /// </summary>
    public GameObject[] SelectCells;
    public GameObject[] locks;
    public GameObject DoneButton;

    public GameObject TutorialImage;

    public GameObject rightButton;
    public GameObject leftButton;
    public GameObject unlockAllBtn;
    public GameObject doneButtonArrow;

    public ScrollRect scrolRect;
    /// <summary>
    /// Normalized scroll step per arrow click. At 0.1 with a deltaTime of 0.02, a click moves the
    /// view by 0.11 of the scroll range.
    /// </summary>
    float ScrolValue = 0.1f;
    public void Awake()
    {
        Share = this;
    }
    // Use this for initialization
    void Start()
    {
        // Combo1 is unlocked before any check, so the first cell is always usable.
        GameConstants.unlockItem("Combo1");


        if (GameConstants.AllCombosUnlocked() == 1)
            unlockAllBtn.SetActive(false);
        // Unlocked cells lose their overlay and become draggable, and locked cells are greyed. The
        // ComboSet check runs afterwards, so its blue tint overrides either colour.
        for (int i = 0; i < SelectCells.Length; i++)
        {
            if (GameConstants.isComboUnlocked("Combo" + (i + 1)))
            {
                if (SelectCells[i].transform.GetChild(1).gameObject != null)
                {
                    SelectCells[i].transform.GetChild(1).gameObject.SetActive(false);
                    SelectCells[i].GetComponent<DragAndDropCell>().enabled = true;
                }
            }
            else
            {
                SelectCells[i].transform.GetComponent<Image>().color = new Color32(45, 45, 45, 255);
            }


            if (GameConstants.isComboInSet("ComboSet" + (i + 1)))
            {
                SelectCells[i].transform.GetComponent<Image>().color = new Color32(21, 98, 123, 255);


            }
        }
        Debug.Log("Cell.........   ");
        // getunlockComboSelect(i) returns the saved one-based combo for slot i, with 0 meaning
        // empty. For example, a stored 4 swaps SelectCells[3]'s item into finalCells[0], and
        // previousCell[0] remembers SelectCells[3] as its source.
        for (int i = 0; i < 3; i++)
        {
            if (GameConstants.getunlockComboSelect(i) != 0)
            {
                finalCells[i].gameObject.transform.GetChild(0).gameObject.SetActive(true);

                DragAndDropItem.previousCell[i] = SelectCells[GameConstants.getunlockComboSelect(i) - 1].GetComponent<DragAndDropCell>();
                SelectCells[i].GetComponent<DragAndDropCell>().SwapItems(SelectCells[GameConstants.getunlockComboSelect(i) - 1].GetComponent<DragAndDropCell>(), finalCells[i].GetComponent<DragAndDropCell>());
                // Moves the slot's former first child to index 1. DoneButtonClicked reads the
                // combo number from child 0's name.
                finalCells[i].gameObject.transform.GetChild(0).SetSiblingIndex(1);
            }
        }
        // j counts empty slots. Only when all three are empty does j reach 3 and the Done button
        // is hidden, while any filled slot hides the tutorial hints and the arrow.
        int j = 0;
        for (int i = 0; i < 3; i++)
        {
            if (finalCells[i].transform.childCount > 1)
            {
                Debug.Log("finalCells" + i);
                TutorialImage.transform.GetChild(0).gameObject.SetActive(false);
                TutorialImage.transform.GetChild(1).gameObject.SetActive(false);
                doneButtonArrow.SetActive(false);

            }
            else
            {
                j++;
                if (j > 2)
                {
                    DoneButton.SetActive(false);
                }
            }
        }

        // The LayoutElement is disabled before reparenting so the layout group no longer positions
        // the cell. Sibling indexes 0 and 1 give the cell and slot a fixed draw order under
        // TutorialImage.
        if (PlayerPrefs.GetInt("FirstPlay") == 1)
        {
            TutorialImage.gameObject.SetActive(true);
            SelectCells[0].gameObject.GetComponent<LayoutElement>().enabled = false;
            SelectCells[0].transform.SetParent(TutorialImage.transform);

            SelectCells[0].transform.GetComponent<Animator>().enabled = true;
            finalCells[0].transform.SetParent(TutorialImage.transform);
            doneButtonArrow.SetActive(true);
            SelectCells[0].transform.SetSiblingIndex(0);
            finalCells[0].transform.SetSiblingIndex(1);
        }

        if ((PlayerPrefs.GetInt("FirstPlay") == 1) && (DoneButton.transform != null))
        {
            DoneButton.transform.SetParent(TutorialImage.transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Hides an arrow when the view is within 5% of that edge. For example, at 0.97 only the left
    /// arrow stays visible.
    /// </summary>
    public void HandleLeftRightButtons()
    {
        if (scrolRect.horizontalNormalizedPosition > .95f)
        {
            rightButton.SetActive(false);
        }
        else
            rightButton.SetActive(true);

        if (scrolRect.horizontalNormalizedPosition < .05f)
        {
            leftButton.SetActive(false);
        }
        else
            leftButton.SetActive(true);

    }

    public void RightScrollClicked()
    {
        scrolRect.horizontalNormalizedPosition += ScrolValue + (Time.deltaTime / 2);
    }
    public void LeftScrollClicked()
    {
        scrolRect.horizontalNormalizedPosition -= ScrolValue + (Time.deltaTime / 2);
    }

    public void UnlockAllCombosButton()
    {
        IAPGameConstants.IAP_UnlockCombos();
    }

    /// <summary>
    /// int.Parse throws if the button name is not an integer. The root is only deactivated, not
    /// destroyed, so ComboShowListener.back can show it again through Share.
    /// </summary>
    public void ComboButtonClicked(GameObject buttonClicked)
    {
        buttonNumber = int.Parse(buttonClicked.name);
        UnityEngine.Object.Instantiate(Resources.Load("Menus/ComboShow"));
        gameObject.transform.root.gameObject.SetActive(false);
    }

    /// <summary>
    /// After the global unlock, every cell that now reports unlocked is restored to white, loses
    /// its lock and becomes draggable. The all-unlocked flag is then saved, which keeps the button
    /// hidden on the next Start.
    /// </summary>
    public void UnlockAllCombos()
    {
        GameConstants.UnlockAllCombos();
        for (int i = 0; i < SelectCells.Length; i++)
        {
            if (GameConstants.isItemUnlocked("Combo" + (i + 1)))
            {
                SelectCells[i].transform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                locks[i].gameObject.SetActive(false);
                SelectCells[i].GetComponent<DragAndDropCell>().enabled = true;
            }
        }
        GameConstants.SetAllCombosUnlocked();
        unlockAllBtn.SetActive(false);

    }

    /// <summary>
    /// Charges a fixed 50 coins. For example, with 120 coins and a button named "3", coins drop to
    /// 70, SelectCells[2] becomes a DragOnly draggable cell, and an analytics event records 3.
    /// </summary>
    public void unlockCombo(GameObject buttonClicked)
    {
        int number = int.Parse(buttonClicked.name);

        if (GameConstants.getCoins() >= 50)
        {
            GameConstants.updateCoins(GameConstants.getCoins() - 50);
            HeaderMenuListener.Share.updateCoins();
            GameConstants.unlockItem("Combo" + number);
            SelectCells[number - 1].transform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            SelectCells[number - 1].transform.GetChild(1).gameObject.SetActive(false);
            SelectCells[number - 1].GetComponent<DragAndDropCell>().cellType = DragAndDropCell.CellType.DragOnly;
            SelectCells[number - 1].GetComponent<DragAndDropCell>().enabled = true;

            var eventValues = new Dictionary<string, object>()
            {
                 {"combonumberunlock", number}
            };
        Analytics.CustomEvent("ComboNumberUnlock", eventValues);
        }
        else
        {
            // The message is set on the static field before the dialog prefab is created.
            AlertDialogManager.descriptionText = "Not Enough Coins.";
            UnityEngine.Object.Instantiate(Resources.Load("SubMenus/AlertDialog"));
        }
    }

    /// <summary>
    /// For a slot named "0" holding combo "5", slot 0 saves 5 and PlayerMoves[4].movenumber becomes
    /// 1. An empty slot saves 0, which Start reads back as empty.
    /// </summary>
    public void DoneButtonClicked()
    {
        for (int i = 0; i < 3; i++)
        {
            if (finalCells[i].transform.childCount > 1)
            {
                GameConstants.unlockComboSelect(i, int.Parse(finalCells[i].transform.GetChild(0).name));
                int comboNumber;
                Int32.TryParse(finalCells[i].transform.GetChild(0).name, out comboNumber);
                int slotNumber;
                Int32.TryParse(finalCells[i].name, out slotNumber);
                PlayerMoves[comboNumber - 1].movenumber = slotNumber + 1;
                Debug.Log("moveNum in arrayyyyyyy    " + comboNumber);
                Debug.Log("finalCellNo isssssss    " + slotNumber);

                var eventValues = new Dictionary<string, object>()
                {
                    {"combdone", int.Parse(finalCells[i].transform.GetChild(0).name)}
                };
                Analytics.CustomEvent("CombDone", eventValues);
            }
            else
            {
                GameConstants.unlockComboSelect(i, 0);
            }

        }

        // Mode 1 switches to map mode with player 1 human and player 2 CPU, then opens the versus
        // menu.
        if (GameConstants.modeId == 1)
        {
            UFEBridgeScript.state = UFEBridgeScript.MenuState.MAP_MENU;
            GameConstants.mode = GameConstants.GameMode.MAP;

            UFE.gameMode = GameMode.MapMode;

            UFE.SetCPU(1, false);
            UFE.SetCPU(2, true);

            if (BackgroundMusicController.instance.MapMenus != null)
            {
                UnityEngine.Object.Instantiate(Resources.Load("SubMenus/VersusMenu"));
            }
            else
            {
                UnityEngine.Object.Instantiate(Resources.Load("SubMenus/VersusMenu"));
            }
            UnityEngine.Object.Destroy(gameObject.transform.root.gameObject);
        }
        else if (GameConstants.modeId == 2)
        {
            // Modes 2 and 3 hand over to the episode menu's own start handlers.
            EpisodeMenuScript.Share.playDailyChallengeButton();
        }
        else if (GameConstants.modeId == 3)
        {
            EpisodeMenuScript.Share.multiEnemiesButtonClicked();

        }
        else if (GameConstants.modeId == 4)
        {
            UnityEngine.Object.Instantiate(Resources.Load("SubMenus/VersusMenu"));
        }
        // The selection screen's root is destroyed for every mode, including unmatched modeIds.
        Destroy(gameObject.transform.root.gameObject);
    }
    /// <summary>
    /// Only modes 1, 4, 2 and 3 have a way back. Any other modeId leaves this menu open.
    /// </summary>
    public void back()
    {
        if (GameConstants.modeId == 1)
        {
            UnityEngine.Object.Instantiate(Resources.Load("Menus/LevelsMenu"));
            Destroy(gameObject.transform.root.gameObject);

        }
        else if (GameConstants.modeId == 4)
        {
            UnityEngine.Object.Instantiate(Resources.Load("Menus/SuddenDeathTournament"));
            Destroy(gameObject.transform.root.gameObject);
        }
        else if (GameConstants.modeId == 2 || GameConstants.modeId == 3)
        {
            UnityEngine.Object.Instantiate(Resources.Load("Menus/EpisodeMenu"));
            Destroy(gameObject.transform.root.gameObject);
        }
    }

    public void ButtonSound(AudioClip ButtonSound)
    {
        // Plays the given clip through the shared music controller.
        BackgroundMusicController.instance.playButtonSound(ButtonSound);
    }
}
