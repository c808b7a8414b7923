/*
 * Previews the combo picked on the selection screen, using buttonNumber and PlayerMoves read from
 * ComboSelectionMenuListener.Share. It spawns the current player model, and a partner only when
 * the move has an opponent override, and attaches a left-hand prop for "Stab" moves chosen by the
 * name's last character. Both models play their clips through one AnimatorOverrideController built
 * on a shared base controller, replayed every two seconds after three. Buying deducts comboPrice
 * coins and unlocks the cell on the hidden selection screen, and back shows that screen again and
 * destroys this one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class ComboShowListener : MonoBehaviour
{
    /// <summary>
    /// Anchors that the spawned models are parented to.
    /// </summary>
    public GameObject PlayerPostion;
    public GameObject PartnerPostion;
    GameObject Player;
    GameObject Partner;
    Animator animator;
    Animator animator2;
    AnimatorOverrideController overrideController;
    /// <summary>
    /// Resource indexes derived by subtracting 16. For example, a current player of 18 loads
    /// "Players/2".
    /// </summary>
    int playerNumber, partnerNumber;
    public GameObject buyButton;
    public static ComboShowListener share;
    public GameObject[] comboProps;
    /// <summary>
    /// One-based, and used directly as the comboPrice index.
    /// </summary>
    int comboNumber;
    public Text PriceText;

    void Awake()
    {
        share = this;
    }
    // Use this for initialization
    void Start()
    {
        comboNumber = ComboSelectionMenuListener.Share.buttonNumber;
        PriceText.text = GameConstants.comboPrice[comboNumber].ToString();
        if (GameConstants.isComboUnlocked("Combo" + ComboSelectionMenuListener.Share.buttonNumber))
        {
            buyButton.SetActive(false);
        }
        playerNumber = GameConstants.getCurrentPlayer() - 16;
        Player = Instantiate(Resources.Load("Players/" + playerNumber)) as GameObject;
        partnerNumber = GameConstants.getCurrentPlayer2() - 16;
        // The partner exists only when the move has an opponent override. Later code checks the
        // same condition, so Partner and animator2 are left null otherwise.
        if (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1].opponentOverride.Length!=0)
        {
            Partner = Instantiate(Resources.Load("Players/" + partnerNumber)) as GameObject;
        }
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0, 0f, 0);
        // Zero local position and rotation with scale 200 fit the model to the anchor's space.
        Player.transform.localScale = new Vector3(200, 200, 200);

        Player.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // A move named "Stab…" ending in 0 to 4 gets a chair, extinguisher, bat, hammer or guitar
        // in turn. Each prop is parented to the bone found by SearchHierarchyForBone, with its own
        // hand-tuned offset, rotation and scale.
        if ((ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.StartsWith("Stab") && (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.EndsWith("0"))
        {
            GameObject prop = Instantiate(Resources.Load("Patch/Chair1")) as GameObject;
            Transform leftHand = SearchHierarchyForBone(Player.transform, "mixamorig:LeftHand");
            prop.transform.parent = leftHand;
            prop.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
            prop.transform.localRotation = Quaternion.Euler(-14f, -70f, 19.000f);
            prop.transform.localScale = new Vector3(50f, 50f, 50f);
        }
        if ((ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.StartsWith("Stab") && (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.EndsWith("1"))
        {
            GameObject prop = Instantiate(Resources.Load("Patch/fireExt1")) as GameObject;
            Transform leftHand = SearchHierarchyForBone(Player.transform, "mixamorig:LeftHand");
            prop.transform.parent = leftHand;
            prop.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
            prop.transform.localRotation = Quaternion.Euler(-14f, -70f, 19.000f);
            prop.transform.localScale = new Vector3(1f , 1f ,1f);
        }
        if ((ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.StartsWith("Stab") && (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.EndsWith("2"))
        {
           GameObject prop = Instantiate(Resources.Load("Patch/baseball1")) as GameObject;
            Transform leftHand = SearchHierarchyForBone(Player.transform, "mixamorig:LeftHand");
            prop.transform.parent = leftHand;
            prop.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
            prop.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
            prop.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        if ((ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.StartsWith("Stab") && (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.EndsWith("3"))
        {
            GameObject prop = Instantiate(Resources.Load("Patch/hammer1")) as GameObject;
            Transform leftHand = SearchHierarchyForBone(Player.transform, "mixamorig:LeftHand");
            prop.transform.parent = leftHand;
            prop.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
            prop.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
            prop.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        if ((ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.StartsWith("Stab") && (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1]).name.EndsWith("4"))
        {
            GameObject prop = Instantiate(Resources.Load("Patch/guitar1")) as GameObject;
            Transform leftHand = SearchHierarchyForBone(Player.transform, "mixamorig:LeftHand");
            prop.transform.parent = leftHand;
            prop.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
            prop.transform.localRotation = Quaternion.Euler(52.865f, 21.072f, 64.693f);
            prop.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        animator = Player.GetComponent<Animator>();
        // The base controller must be assigned first, because the override controller wraps
        // whatever controller is current.
        animator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
        animator.applyRootMotion = true;

        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        // Replaces the clip of the "MoveAction" state with this combo's animation.
        overrideController["MoveAction"] = ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1].animationClip;
        animator.runtimeAnimatorController = overrideController;
        animator.Play("MoveAction");
        if (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1].opponentOverride.Length!=0)
        {
            Partner.transform.parent= PartnerPostion.transform;
            Partner.transform.localPosition = new Vector3(0, 0f, 0);
            Partner.transform.localScale = new Vector3(200, 200, 200);
            Partner.transform.localRotation = Quaternion.Euler(0, 0, 0);
            animator2 = Partner.GetComponent<Animator>();
            animator2.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
            animator2.applyRootMotion = true;
            Debug.Log("index=" + ComboSelectionMenuListener.Share.buttonNumber);
            // The same override controller also gets "MoveReaction" replaced and is shared by both
            // animators. Each animator then plays only its own state.
            overrideController["MoveReaction"] = ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber-1].opponentOverride[0].move.animationClip;
            animator2.runtimeAnimatorController = overrideController;
            animator2.Play("MoveReaction");
        }
        // Calls showMove first after 3 seconds and then every 2 seconds until this object is
        // destroyed.
        InvokeRepeating("showMove", 3f,2f);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Depth-first search in child order that checks the current node first. It returns the first
    /// exact name match, or null when no bone has that name.
    /// </summary>
    public Transform SearchHierarchyForBone(Transform current, string name)
    {
        if (current.name == name)
            return current;
        for (int i = 0; i < current.childCount; i++)
        {
            Transform found = SearchHierarchyForBone(current.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }
    public void showMove()
    {
        animator.Play("MoveAction");
        // Same condition as in Start, so animator2 is only used when the partner was created.
        if (ComboSelectionMenuListener.Share.PlayerMoves[ComboSelectionMenuListener.Share.buttonNumber - 1].opponentOverride.Length != 0)
        {
            animator2.Play("MoveReaction");
        }
    }

    /// <summary>
    /// Charges comboPrice[number]. For example, with 300 coins and a price of 200, 100 coins
    /// remain, the cell turns white, drops its overlay and becomes draggable, and back() closes the
    /// preview. When coins are short the cell is greyed and an alert dialog is shown.
    /// </summary>
    public void unlockCombo()
    {
        int number = ComboSelectionMenuListener.Share.buttonNumber;
        if (GameConstants.getCoins() >= GameConstants.comboPrice[number])
        {
            ComboSelectionMenuListener.Share.SelectCells[number - 1].transform.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            GameConstants.updateCoins(GameConstants.getCoins() - GameConstants.comboPrice[number]);
            HeaderMenuListener.Share.updateCoins();
            GameConstants.unlockCombo("Combo" + (number));
            ComboSelectionMenuListener.Share.SelectCells[number - 1].transform.GetChild(1).gameObject.SetActive(false);
            ComboSelectionMenuListener.Share.SelectCells[number - 1].GetComponent<DragAndDropCell>().enabled = true;
            buyButton.SetActive(false);
            back();
        }
        else
        {
            ComboSelectionMenuListener.Share.SelectCells[number - 1].transform.GetComponent<Image>().color = new Color32(45, 45, 45, 255);

            AlertDialogManager.descriptionText = "Not Enough Coins.";
            UnityEngine.Object.Instantiate(Resources.Load("SubMenus/AlertDialog"));
        }
    }
    public void back()
    {
        // Re-shows the selection screen that ComboButtonClicked deactivated, then destroys this
        // preview's root, which also stops the repeating showMove.
        ComboSelectionMenuListener.Share.gameObject.transform.root.gameObject.SetActive(true);
        Destroy(gameObject.transform.root.gameObject);
    }
}
