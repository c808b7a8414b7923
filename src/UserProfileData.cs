/*
 * Runs the fighter selection screen: a 3D preview of the main fighter or the partner, swipe
 * browsing, and buying, ad unlocking or upgrading against stored coins. Fighter numbers map to
 * stored keys by adding 16, so fighter 3 is "Player19" and uses itemPrice[2] and locks[2].
 * playerNo and partnerNo hold the two tab choices, and partnerClicked says which tab is being
 * edited. Each preview change destroys Player and loads a new prefab under PlayerPostion.
 * Unlocking shows the unlock module and blocks swipes, UnlockAffect follows one second later, and
 * DisableBg then DisableInvoke restore the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserProfileData : MonoBehaviour
{
	public Text nameLabel;
	public Text ageLabel;
	public Text status;
	public Text itemCost;
	public GameObject okButton, buyButton,updateButton,orText,PlayerPostion,PlayerPostion2,Player,Player2,DummyButtonColor,mainCanvas,updateCanvas,backBtn;
	public GameObject awesomeBtn;
	string itemName;
	public int buttonNumber;
	string playerName;
	int age;
	public Material bg;
	public Material ground;
	public GameObject raw, unlockBg, disImageBtn, selectBtn, updateBtn, unlockBtn, rainEffect;
	/// <summary>
	/// locks[k] is the lock icon of fighter k + 1; its parent holds the button image and its
	/// grandparent holds the button's Animator.
	/// </summary>
	public GameObject[] locks;
	public GameObject[] unlockSounds;
	/// <summary>
	/// Remaining-ads labels, filled in for odd fighter numbers, which BuyButton sends to the ad
	/// unlock.
	/// </summary>
	public Text[] NumberOfAdds;
	int randomSound;
	public GameObject LOCK = null;
	public GameObject SET = null;
	public GameObject characterUnlockedModule = null;
	public Image ownPower, ownGauge;
	public GameObject RAWIMAGE;
	/// <summary>
	/// Fighter numbers shown on the main and partner tabs; okBtnClicked saves them back with 16
	/// added.
	/// </summary>
	public int partnerNo, playerNo;
	public bool partnerClicked = false;
	public bool PlayerClicked = true;
    /// <summary>
    /// Set to the last instance that ran Awake, giving a static handle to this screen.
    /// </summary>
    public static UserProfileData Share;
	/// <summary>
	/// A release counts as a swipe only if it comes less than maxTime seconds after the press and
	/// more than minSwipeDist screen pixels away from it.
	/// </summary>
	public float maxTime;

	[Range(50, 600)]public float minSwipeDist;
	float startTime;
	float endTime;
	Vector3 startPos;
	Vector3 endPos;
	float swipeDistance;
	float swipeTime;

	/// <summary>
	/// SwipeFunc sets these from the sign of the drag's x: positive x sets LeftSwipe, negative x
	/// sets RightSwipe; instantiatePlayerOnSwipe reads RightSwipe to choose its direction.
	/// </summary>
	bool LeftSwipe;
	bool RightSwipe;
	/// <summary>
	/// True while the unlock module is shown; Update ignores all input until DisableInvoke clears
	/// it.
	/// </summary>
	bool UnlockPreview=false;

	public enum customPlayerMenuState
	{
		NONE, SKIN_MENU, SHIRT_MENU, BAND_MENU, TROUSER_MENU, BELT_MENU, HAIR_MENU
	};
	string [] arrayOfTeamLogo;
	public static customPlayerMenuState customMenuState = customPlayerMenuState.NONE;
	int indexOfTeam1=1;
	public GameObject closeBtn;
	Transform mainCamera;
	public GameObject cameraUnlockCharacter;
	/// <summary>
	/// Camera positions stored in Start; camInit is where the camera stood when the screen opened.
	/// </summary>
	Vector3 camInit;
	Vector3 camFace;
	Vector3 camShirt;
	Vector3 camLegs;
    

    private void Awake()
	{
		Share = this;
	}

	// Use this for initialization
	void Start(){
		// The stored current player is a key number, so subtracting 16 gives the fighter number,
		// e.g. 19 gives fighter 3.
		buttonNumber = GameConstants.getCurrentPlayer() - 16;

        // refresh avatar
        HeaderMenuListener.Share.ChangeAvatar ();

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		camInit = mainCamera.transform.position;
		camFace = new Vector3(-1.5f, 8.0f, -15f);
		camShirt = new Vector3(-1.5f, 7.0f, -15f);
		camLegs = new Vector3(-1.5f, 4.0f, -15f);
		
		nameLabel.text = GameConstants.getPlayerName();
		status.text = string.Empty;
		buyButton.SetActive(false);
		okButton.SetActive(true);
		updateButton.SetActive(true);
		LOCK.SetActive(false);
		RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (255,255,255, 255);
		GameConstants.unlockLimitedItems();

		// locks[i] belongs to fighter i + 1, so its key is "Player" plus i + 17; fighters that are
		// already unlocked lose their lock icon.
		for (int i = 0; i < locks.Length; i++) {
			if (GameConstants.isItemUnlocked("Player" + (i + 17)) && locks[i] != null) {
				locks[i].gameObject.SetActive (false);
			}
		}

		int current_player = GameConstants.getCurrentPlayer() - 16;
		playerNo = current_player;
		partnerNo = GameConstants.getCurrentPlayer2() - 16;

		// Marks the main tab as selected and clears the partner tab, matching PlayerClicked and
		// partnerClicked below.
		SET.transform.GetChild (0).GetChild(0).gameObject.SetActive (true);
		SET.transform.GetChild (1).GetChild(0).gameObject.SetActive (false);
		PlayerClicked = true;
		partnerClicked = false;
		Player = Instantiate(Resources.Load("Players/" + current_player)) as GameObject;
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0, 0, 0);
        // Uses the same parent, scale and rotation as every other preview path, so all previews
        // line up.
        Player.transform.localScale = new Vector3(4000, 4000, 4000);
		Animator playerAnimator = Player.GetComponent<Animator>();
		playerAnimator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		// Blend is the fighter's number, as ItemButtonClicked and the swipe path set it.
		playerAnimator.SetFloat("Blend", current_player);
		playerAnimator.Play("PlayAction");
		Player.transform.localRotation = Quaternion.Euler (0, 90, 0);
		// Enables the Animator on the selected fighter's button, two levels above its lock icon,
		// and keeps that button in DummyButtonColor.
		if (!locks [current_player - 1].transform.parent.transform.parent.GetComponent<Animator> ().enabled) {
			locks [current_player - 1].transform.parent.transform.parent.GetComponent<Animator> ().enabled = true;
		}
		DummyButtonColor = locks [current_player - 1].transform.parent.transform.parent.gameObject;

		GameConstants.SetVersus(false);

		// Locked fighters get a grey button (145) with a white lock icon, and unlocked ones a
		// white button. For locked odd fighters the label shows 2 minus the ads already counted,
		// e.g. one counted ad leaves 1.
		for (int i = 1; i <= 14; i++)		// 14 is number of characters we have
		{
			if (GameConstants.isItemUnlocked("Player" + (i+16))) {
				locks [i - 1].GetComponentInParent<Image>().color = new Color32(255,255,255,255);
			}else
            {
				locks[i - 1].transform.parent.GetComponent<Image>().color = new Color32(145, 145, 145, 255);

				locks [i - 1].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
				if (i % 2 != 0) {
					int numberOfDismissedAdds = 2 - GameConstants.getAddNumber ("TotalAdds" + i);
					if (NumberOfAdds [i - 2]!=null)
						NumberOfAdds [i - 2].text = numberOfDismissedAdds.ToString();
				}
			}
		}

		// The ad-unlock button stays visible only when AdConstants allows it.
		if (!(AdConstants.shouldDisplayUnlockChar())) {
			unlockBtn.SetActive (false);
		}

        // The bars measure health against 1750 and stamina against 70, e.g. 875 health fills half
        // of the power bar.
        ownPower.fillAmount = GameConstants.getHealth(GameConstants.getCurrentPlayer ()) / 1750f;
        ownGauge.fillAmount = GameConstants.getStamina (GameConstants.getCurrentPlayer ()) / 70f;
    }
    // Update is called once per frame
    void Update()
	{
        // The mouse press and release are checked first, and touch is read only on frames with
        // neither; both feed the same start and end fields.
        if (!UnlockPreview)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startTime = Time.time;
                startPos = Input.mousePosition;
                Debug.Log("GetMouseButtonDown");
            }
            else
              if (Input.GetMouseButtonUp(0))
            {
                Debug.Log("GetMouseButtonUP");
                endTime = Time.time;
                endPos = Input.mousePosition;

                swipeDistance = (endPos - startPos).magnitude;
                swipeTime = endTime - startTime;
                // For example, with minSwipeDist at 100, a 150-pixel drag inside maxTime counts as
                // a swipe, while a 90-pixel drag does nothing.
                if (swipeTime < maxTime && swipeDistance > minSwipeDist)
                {

                    SwipeFunc();


                }
            }
            else
                if (Input.touchCount > 0)
            {
                // Only the first touch is tracked: Began records the start, and Ended measures the
                // swipe the same way the mouse path does.
                Touch touch = Input.GetTouch(0);

                // Handle finger movements based on touch phase.
                if (touch.phase == TouchPhase.Began)
                {
                    // Record initial touch position.
                    startTime = Time.time;
                    startPos = touch.position;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    // Report that the touch has ended when it ends.
                    endTime = Time.time;
                    endPos = touch.position;
                    swipeDistance = (endPos - startPos).magnitude;
                    swipeTime = endTime - startTime;
                    if (swipeTime < maxTime && swipeDistance > minSwipeDist)
                    {

                        SwipeFunc();
                    }

                }
            }
        }
    }

	/// <summary>
	/// Stores the saved fighter's number, not the one on show, as the button number, then replaces
	/// this screen's root with a fresh main menu.
	/// </summary>
	public void backButtonClicked()
	{
		Debug.Log (GameConstants.getCurrentPlayer());
		buttonNumber = GameConstants.getCurrentPlayer() - 16;
		GameConstants.SetButtonNum (buttonNumber);
		GameObject.Instantiate(Resources.Load("Menus/MainMenu"));
		Destroy(transform.root.gameObject);
	}

	/// <summary>
	/// Saves the name label as playerName only when it is not empty, copies getPlayerName() into
	/// tempPlayerName and writes PlayerPrefs to disk before the fighter choice is stored.
	/// </summary>
	public void okBtnClicked()
	{
		GameConstants.SetButtonNum (buttonNumber);
		playerName = nameLabel.text;
		if (nameLabel.text != string.Empty) {
			PlayerPrefs.SetString ("playerName", playerName);
		} else {
		}

		PlayerPrefs.SetString ("tempPlayerName", GameConstants.getPlayerName());
		PlayerPrefs.Save ();

		if (GameObject.FindGameObjectWithTag ("Header") != null) {
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();
		}

		// partnerClicked saves the partner shown; otherwise the main fighter shown.
		if (buttonNumber != 0) {
			// Reached only with a nonzero buttonNumber; with 0 the stored choices stay as they
			// were.
			Debug.Log("///////////////////// "+buttonNumber);
			if (partnerClicked) {
				GameConstants.saveCurrentPlayer2(partnerNo + 16);
			} else {
				GameConstants.saveCurrentPlayer(playerNo + 16);
			}

            HeaderMenuListener.Share.ChangeAvatar ();
		}	
		else if (buttonNumber == 0) {			
		}
	}

	/// <summary>
	/// The clicked button's name must parse as an integer, or int.Parse throws: 8 switches to the
	/// partner tab and any other number to the main tab. The buy or select controls, the bars and
	/// the preview then follow that tab's fighter.
	/// </summary>
	public void ItemButtonClicked(GameObject buttonClicked)
	{
		buttonNumber = int.Parse(buttonClicked.name);
		Debug.Log ("Button Clicked: "+buttonNumber);
		int current_player;
		if (buttonNumber == 8) {
			partnerClicked = true;
			PlayerClicked = false;
			SET.transform.GetChild(1).GetChild (0).gameObject.SetActive (true);
			SET.transform.GetChild(0).GetChild (0).gameObject.SetActive (false);
			current_player = partnerNo;
		} else {
			PlayerClicked = true;
			partnerClicked = false;
			SET.transform.GetChild (0).GetChild(0).gameObject.SetActive (true);
			SET.transform.GetChild (1).GetChild(0).gameObject.SetActive (false);
			current_player = playerNo;
		}
		// From here on buttonNumber holds the fighter number, which BuyButton,
		// unlockItemThroughAdd and UnlockAffect read.
		buttonNumber = current_player;
        ownPower.fillAmount = GameConstants.getHealth(current_player + 16) / 1750f;
        ownGauge.fillAmount = GameConstants.getStamina(current_player + 16) / 70f;

        if (GameConstants.isItemUnlocked("Player"+(current_player+16)))
		{
			buyButton.SetActive(false);
			okButton.SetActive(true);
			updateButton.SetActive(true);
			LOCK.SetActive(false);
			RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (255,255,255, 255);
		}else
        {
			
			LOCK.SetActive(true);
		RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (73,73,73, 255);
			okButton.SetActive(false);
			updateButton.SetActive(false);
			buyButton.SetActive(true);
			// Shows the price of the locked fighter, e.g. fighter 5 shows itemPrice[4].
			itemCost.text = string.Empty+ GameConstants.itemPrice[current_player-1];
		}

		// The old preview is destroyed before the new one loads, so only one fighter sits under
		// PlayerPostion.
		Destroy (Player.gameObject);
		Player = Instantiate(Resources.Load("Players/" + current_player)) as GameObject;
        Player.transform.parent = PlayerPostion.transform;
        Player.transform.localPosition = new Vector3(0, 0, 0);
        Player.transform.localScale = new Vector3(4000, 4000, 4000);
        Animator playerAnimator = Player.GetComponent<Animator>();
		playerAnimator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		
		playerAnimator.SetFloat("Blend", current_player);
		// Idle takes the fighter number up to 6 and the number minus 6 above that, e.g. fighter 9
		// gives 3.
		if (current_player <= 6) {
			playerAnimator.SetFloat("Idle", current_player);
		} else {
			playerAnimator.SetFloat("Idle", (current_player - 6));
		}
		playerAnimator.Play("PlayAction");
		if (DummyButtonColor!=null){
		}
		Player.transform.localRotation = Quaternion.Euler (0, 90, 0);
	}

	/// <summary>
	/// Buys the fighter on the tab being edited. When coins cover itemPrice, it charges the price,
	/// refreshes the header, unlocks the key, shows the unlock module, hides navigation and the
	/// header menu and schedules UnlockAffect in one second. Otherwise it only sets a status
	/// message. In both cases the status text clears after half a second.
	/// </summary>
	public void unlockItem()
	{		
		AnalyticsManager.Instance.characterUnlock(buttonNumber);
		int current_player;
		// partnerClicked means the partner slot; otherwise the main fighter slot.
		if(!partnerClicked)
		{
			current_player = playerNo;
		}else
		{
			current_player = partnerNo;
		}

		// For example, 300 coins against a price of 200 leaves 100, while 150 coins takes the else
		// branch.
		if (GameConstants.getCoins() >= GameConstants.itemPrice[current_player - 1]) {
			GameConstants.updateCoins(GameConstants.getCoins() - GameConstants.itemPrice[current_player - 1]);

            GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();

			GameConstants.unlockItem ("Player" + (current_player + 16));
			buyButton.SetActive (false);
			okButton.SetActive (true);
			updateButton.SetActive (true);
			LOCK.SetActive (false);
			RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (255, 255, 255, 255);


			status.text = "bought successfully";
			characterUnlockedModule.SetActive (true);
			// Blocks swipes until DisableInvoke clears it, so the preview stays on the unlocked
			// fighter during the effect.
			UnlockPreview=true;
			selectBtn.SetActive (false);
			updateBtn.SetActive (false);
			unlockBtn.SetActive (false);
			okButton.SetActive (false);
			backBtn.SetActive (false);

			UFEBridgeScript.instance.HeaderMenu.SetActive (false);
			AnalyticsManager.Instance.characterUnlock(current_player);
			Invoke ("UnlockAffect", 1f);
		} else {
			status.text = "not enough Coins";
			GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();
		}
		Invoke ("hideCoinStatusLabel", 0.5f);
	}

	void hideCoinStatusLabel()
	{
		status.text = string.Empty;
	}

	public void selectPlayer()
	{	
	}

	/// <summary>
	/// Unlocks the fighter in buttonNumber after a rewarded ad. Once the key reads back as
	/// unlocked, it runs the same preview chain as a coin purchase, with unlockBg muted when sound
	/// is off; otherwise it falls back to the buy controls.
	/// </summary>
	public void unlockItemThroughAdd()
	{
		AnalyticsManager.Instance.characterUnlock(buttonNumber);
		Debug.Log (".............PPP");
		// buttonNumber names the fighter shown, the one being unlocked.
		GameConstants.unlockItem ("Player" + (buttonNumber + 16));
		if (GameConstants.isItemUnlocked("Player"+(buttonNumber+16)))
		{
			buyButton.SetActive(false);
			updateButton.SetActive(true);
			okButton.SetActive(true);
			unlockBg.SetActive (true);
			if (!ControllerScript.isSoundOn ())
				unlockBg.GetComponent<AudioSource> ().volume = 0;
			
			characterUnlockedModule.SetActive (true);
			UnlockPreview = true;
			selectBtn.SetActive (false);
			updateBtn.SetActive (false);
			unlockBtn.SetActive (false);
			okButton.SetActive (false);
			backBtn.SetActive (false);

			UFEBridgeScript.instance.HeaderMenu.SetActive (false);
			Invoke("UnlockAffect",1.0f);
		}
		else
		{
			okButton.SetActive(false);
			updateButton.SetActive(false);
			buyButton.SetActive(true);
			itemCost.text = string.Empty+ GameConstants.itemPrice[buttonNumber-1];
		}
	}

	public void WatchAddAlertDialog(){
		GameObject.Instantiate(Resources.Load("SubMenus/UnlockCharacterDialog"));
	}

	/// <summary>
	/// Stores buttonNumber through GameConstants.SetButtonNum before replacing this screen's root
	/// with the update menu prefab.
	/// </summary>
	public void UpdateMenu(){
		GameConstants.SetButtonNum (buttonNumber);
		GameObject.Instantiate(Resources.Load("Menus/UpdateMenu"));
		Destroy(transform.root.gameObject);
	}

    /// <summary>
    /// Switches from the update canvas back to the main canvas within this same screen.
    /// </summary>
    public void PlayerMenu()
    {
        mainCanvas.SetActive(true);
        updateCanvas.SetActive(false);

    }

    /// <summary>
    /// Raises GameConstants.CharacterUnlockButton before switching the AdController on the UI
    /// object to its rewarded state; UpdateStatus lowers it again.
    /// </summary>
    public void UnlockPlayerWithAdds(){
		GameConstants.CharacterUnlockButton = true;
		GameObject ui = GameObject.FindGameObjectWithTag ("UI");

		if (ui != null){
			AdConstants.currentState = AdConstants.States.OnRewarded;
			GameObject.FindGameObjectWithTag ("UI").GetComponent<AdController> ().ChangeState ();
		}
	}

	/// <summary>
	/// Checks coins against the edited tab's price first, so a shortfall opens the alert dialog
	/// instead; unlockItem repeats the check and makes the purchase.
	/// </summary>
	public void UnlockPlayerWithCoins(){
		Debug.Log (buttonNumber);
		int current_player;
		if(!partnerClicked)
		{
			current_player = playerNo;
		}else
		{
			current_player = partnerNo;
		}

		if (GameConstants.getCoins() >= GameConstants.itemPrice[current_player - 1]) {
			unlockItem ();
		} else {
			AlertDialogManager.descriptionText = "Not Enough Coins.";
			GameObject.Instantiate(Resources.Load("SubMenus/AlertDialog"));
		}
	}

	/// <summary>
	/// Waits one second, then DisableInvoke undoes what the unlock paths hid and turns off the
	/// sound that UnlockAffect chose.
	/// </summary>
	public void DisableBg(){
		Invoke ("DisableInvoke", 1.0f);
	}

	void DisableInvoke(){
		characterUnlockedModule.SetActive (false);
		UnlockPreview = false;
		selectBtn.SetActive (true);
		okButton.SetActive (true);
		backBtn.SetActive (true);
		rainEffect.SetActive (false);
		// When sound was off, UnlockAffect picked no index, so this turns off whichever index
		// randomSound last held, 0 at first.
		unlockSounds [randomSound].SetActive (false);

		UFEBridgeScript.instance.HeaderMenu.SetActive (true);
		}

	/// <summary>
	/// Clears the ad-unlock flag and refreshes the remaining-ads label for buttonNumber from its
	/// TotalAdds count, e.g. one counted ad shows 1.
	/// </summary>
	public void UpdateStatus(){
		GameConstants.CharacterUnlockButton = false;

		int numberOfDismissedAdds = 2 - GameConstants.getAddNumber ("TotalAdds" + buttonNumber);
		if (NumberOfAdds [buttonNumber - 2]!=null)
			NumberOfAdds [buttonNumber - 2].text = numberOfDismissedAdds.ToString ();
	}

	/// <summary>
	/// Unlocks every fighter, then destroys the preview and reruns Start so that locks, tints, bars
	/// and a new preview are rebuilt from the stored state before the alert shows.
	/// </summary>
	public void UnlockAllChars(){
		GameConstants.UnlockAllCharacters ();

		Destroy (Player);
		Start ();
		AlertDialogManager.descriptionText = "You Unlocked All Characters";
		GameObject.Instantiate(Resources.Load("SubMenus/AlertDialog"));
	}

	/// <summary>
	/// Random.Range with int bounds never returns 5, so one of unlockSounds[0] to [4] plays and its
	/// index is kept for DisableInvoke. The method then replays PlayAction on the current preview
	/// with buttonNumber's Blend and Idle and hides disImageBtn.
	/// </summary>
	public void UnlockAffect(){
		if (ControllerScript.isSoundOn ()) {
			randomSound = UnityEngine.Random.Range (0, 5);
			unlockSounds [randomSound].SetActive (true);
		}
		Animator playerAnimator = Player.GetComponent<Animator>();
		playerAnimator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		playerAnimator.SetFloat("Blend", buttonNumber);
		if (buttonNumber <= 6) {
			playerAnimator.SetFloat("Idle", buttonNumber);
		} else {
			playerAnimator.SetFloat("Idle", (buttonNumber - 6));
		}
		playerAnimator.Play("PlayAction");
		disImageBtn.SetActive (false);

	}

	/// <summary>
	/// Only mostly horizontal drags act, where |x| &gt; |y|: e.g. (200, 50) changes the fighter,
	/// while vertical or exactly diagonal drags only log.
	/// </summary>
	void SwipeFunc()
	{
		// Converting to Vector2 drops z, which is 0 for both mouse and touch screen positions.
		Vector2 dragged = endPos - startPos;
        
        Debug.Log(dragged.x);
        if (Mathf.Abs(dragged.x) > Mathf.Abs(dragged.y))
        {
            if (dragged.x > 0)
            {
                LeftSwipe = true;
                RightSwipe = false;
            }
            else
            {
                RightSwipe = true;
                LeftSwipe = false;
            }
            Debug.Log("Horizontal swipe");
            
			instantiatePlayerOnSwipe();

        }
        else if (Mathf.Abs(dragged.x) < Mathf.Abs(dragged.y))
        {

            Debug.Log(" vertical  swipe");
        }
	}

	/// <summary>
	/// RightSwipe steps forward and the other direction steps back, wrapping within 1 to 7 on the
	/// main tab and 8 to 14 on the partner tab: playerNo 7 goes to 1 and 1 back to 7, and partnerNo
	/// 14 goes to 8 and 8 back to 14.
	/// </summary>
	void instantiatePlayerOnSwipe()
	{
		int current_player;
		if (PlayerClicked) {
			if (RightSwipe) {
				Debug.Log ("player no" + playerNo);
				// Any playerNo above 6 wraps to 1, so a value outside 1 to 7 rejoins the cycle at
				// its start.
				if (playerNo > 6) {
					playerNo = 1;
				} else {
					playerNo = playerNo + 1;
				} 
			} else
             {
				Debug.Log ("player no" + playerNo);
				if (playerNo ==1) {
                    playerNo = 7;
                } else {
                    playerNo = playerNo - 1;
				}
			}
			 current_player = playerNo;

			// Shows the new fighter's avatar sprite on the main tab.
			SET.transform.GetChild (0).GetChild (1).GetComponent<Image> ().sprite = Resources.Load<Sprite> ("CharacterAvatar/" + current_player);
		} else {
			if (RightSwipe) {
				if (partnerNo > 13) {
					partnerNo = 8;
				} else {
					partnerNo = partnerNo + 1;
				} 
			} else {
				Debug.Log ("partnerNo" + partnerNo);
				if (partnerNo ==8) {
					partnerNo = 14;
				} else {
					partnerNo = partnerNo - 1;
				}
			}
			current_player = partnerNo;
			Debug.Log ("instantiateIndex"+current_player);
			SET.transform.GetChild (1).GetChild (1).GetComponent<Image> ().sprite = Resources.Load<Sprite> ("CharacterAvatar/" + current_player);
		}
		buttonNumber = current_player;

		
		if (GameConstants.isItemUnlocked("Player"+(current_player+16)))
		{
			buyButton.SetActive(false);
			okButton.SetActive(true);
			updateButton.SetActive(true);
			LOCK.SetActive(false);
			RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (255,255,255, 255);
		}else
        {

			LOCK.SetActive(true);
			RAWIMAGE.GetComponent<RawImage> ().color = new Color32 (73,73,73, 255);
			okButton.SetActive(false);
			updateButton.SetActive(false);
			buyButton.SetActive(true);
			Debug.Log("instantiateIndex"+current_player);
			itemCost.text = string.Empty+ GameConstants.itemPrice[current_player-1];
		}
		ownPower.fillAmount = GameConstants.getHealth(current_player + 16) / 1750f;
		ownGauge.fillAmount = GameConstants.getStamina(current_player + 16) / 70f;
		Destroy (Player.gameObject);
		Player = Instantiate(Resources.Load("Players/" + current_player)) as GameObject;
        Player.transform.parent = PlayerPostion.transform;
        // The new preview starts 5000 local units to one side, depending on swipe direction, and
        // the iTween call below slides it to the origin over one second.
        if (RightSwipe)
        {
            Player.transform.localPosition = new Vector3(0, 0, 5000);
        } else
        {
            Player.transform.localPosition = new Vector3(0, 0, -5000);
        }
        Player.transform.localScale = new Vector3(4000, 4000, 4000);
		Player.transform.localRotation = Quaternion.Euler(0,90,0);
			Animator playerAnimator = Player.GetComponent<Animator>();
			playerAnimator.runtimeAnimatorController = Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		playerAnimator.SetFloat("Blend", buttonNumber);
			if (buttonNumber <= 6) {
				playerAnimator.SetFloat("Idle", buttonNumber);
			} else {
				playerAnimator.SetFloat("Idle", (buttonNumber - 6));
			}
			playerAnimator.Play("PlayAction");
	
		iTween.MoveTo(Player.gameObject, iTween.Hash("x", 0.0f, "y", 0.0f,"z", 0.0f,"islocal", true,"time", 1.0f));
	}

	/// <summary>
	/// Even fighter numbers are bought with coins and odd ones unlocked with ads, e.g. fighter 4
	/// goes to coins and fighter 3 to ads.
	/// </summary>
	public void BuyButton(){
		if (buttonNumber % 2 == 0) {
			UnlockPlayerWithCoins ();
		} else {
			UnlockPlayerWithAdds ();
		}
	}

	public void UnlockAllChar2(){
		IAPGameConstants.IAP_UnlockCharacters ();
	}

	/// <summary>
	/// Acts only while the power bar is not full. With at least 50 coins it adds 100 health to the
	/// edited tab's fighter and charges 50, e.g. 800 health becomes 900, filling 900/1750 of the
	/// bar. Short of coins, it opens the coins dialog instead.
	/// </summary>
	public void addPower(){
		Debug.Log ("Life:" + GameConstants.getHealth(playerNo + 16));
		if (ownPower.fillAmount < 1f) {
			if (GameConstants.getCoins() >= 50) {
				if (partnerClicked) {
					GameConstants.setHealthPartner(partnerNo + 16, GameConstants.getHealthPartner(partnerNo + 16) + 100);
					ownPower.fillAmount = GameConstants.getHealthPartner(partnerNo + 16) / 1750f;
				} else {
					GameConstants.setHealth(playerNo + 16, GameConstants.getHealth(playerNo + 16) + 100);
					ownPower.fillAmount = GameConstants.getHealth(playerNo + 16) / 1750f;
				}
				GameConstants.updateCoins(GameConstants.getCoins() - 50);
				GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();
			} else {
				GameObject.Instantiate(Resources.Load("SubMenus/CoinsAlertDialog"));
				// Setting this after Instantiate still reaches the label, because the dialog's
				// Start runs only after this method returns; e.g. 30 coins gives 20.
				CoinsAlertDialog.requiredCoins = 50 - GameConstants.getCoins();
			}
		}
	}

	/// <summary>
	/// Follows the same flow as addPower but adds 10 stamina for 50 coins against a full bar of 70,
	/// e.g. 40 stamina becomes 50.
	/// </summary>
	public void addStamina(){
		Debug.Log ("Life:" + GameConstants.playerLife + " Coins:" + GameConstants.getCoins());
		if (ownGauge.fillAmount < 1f) {
			if (GameConstants.getCoins() >= 50) {
				if (partnerClicked) {
					GameConstants.setStaminaPartner(partnerNo + 16, GameConstants.getStaminaPartner(partnerNo + 16) + 10f);
					ownGauge.fillAmount = GameConstants.getStaminaPartner(partnerNo + 16) / 70f;
				} else {
					GameConstants.setStamina(playerNo + 16, GameConstants.getStamina(playerNo + 16) + 10f);
					ownGauge.fillAmount = GameConstants.getStamina(playerNo + 16) / 70f;
				}
				GameConstants.updateCoins(GameConstants.getCoins() - 50);
				GameObject.FindGameObjectWithTag ("Header").GetComponent<HeaderMenuListener>().updateCoins();
			} else {
				GameObject.Instantiate(Resources.Load("SubMenus/CoinsAlertDialog"));
				CoinsAlertDialog.requiredCoins = 50 - GameConstants.getCoins();
			}
		}
	}
}
