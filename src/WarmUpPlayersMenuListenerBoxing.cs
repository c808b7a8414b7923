/*
 * Runs a scripted pre-fight intro for a boxing match, then hands control to the fight. Awake and
 * Start place the shared stage, find the four tagged characters, pick one of three texture sets
 * and start Delay. Delay starts RampWalk, RampWalk starts InRingCutscene, and InRingCutscene
 * starts WarmupPlayer2. Each coroutine repositions objects and sets the check and Upercheck flags
 * and the CamPostion, TunnelPosition, MovePoint and walker fields, which FixedUpdate reads every
 * physics step to aim and move the active camera and walk the characters. StartGame can be reached
 * by the timed end, the early skip test or SkipCutscene; it starts the fight or the story screen
 * and destroys the intro and its characters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;


public class WarmUpPlayersMenuListenerBoxing : MonoBehaviour
{

    /// <summary>
    /// Found by the Player1 tag in Start, which replaces any Inspector value; StartGame destroys
    /// it.
    /// </summary>
    public GameObject player1;
    /// <summary>
    /// The cam1 //Cutscene 1
    /// </summary>
    public GameObject Cam1;

    //Cutscene 2
    public GameObject Cam2;
    /// <summary>
    /// The tunnel position is the position of the point of the next camera to point towards, which is player face
    /// </summary>
    public GameObject TunnelPosition;

    /// <summary>
    /// The cam postion is the new camera position
    /// </summary>
    public GameObject CamPostion;

    /// <summary>
    /// The movement of camera towards target
    /// </summary>
    public GameObject MovePoint;
    /// <summary>
    /// The player position.
    /// Which player will be used in cutscene 2
    /// </summary>
    public GameObject PlayerPosition;
    
    /// <summary>
    /// Walker moved by FixedUpdate's Upercheck2 branch toward PlayerPartnerWalk1End; RampWalk sets
    /// it to PlayerPartner and WarmupPlayer2 sets it to EnemyPartner.
    /// </summary>
    public GameObject PlayerPartnerPosition;
    public GameObject player2;
    public Transform Player1Position;
    
    
    /// <summary>
    /// Ring anchor for player1 in InRingCutscene, where player1 is reparented to it and its local
    /// position is zeroed.
    /// </summary>
    public Transform GroundPosition;

    public Transform Helicopter;//Not Used
    
    public Transform Helicopter2;//not used

    public Transform Player2Position;
    /// <summary>
    /// Ring anchor for player2 in the second half of WarmupPlayer2, with a 90 degree turn about Y.
    /// </summary>
    public Transform GroundPosition2;


    public GameObject playerStage;

    public GameObject DisableObjects;
    public GameObject DisableObjects2;

    /// <summary>
    /// Set in Awake to the instance that woke last, so other scripts can reach the running intro.
    /// </summary>
    public static WarmUpPlayersMenuListenerBoxing Share;
    public Material[] Skyboxes;

    /// <summary>
    /// Looked up by the MainCamera tag in Start; StartGame sets its field of view and near clip for
    /// the fight.
    /// </summary>
    private Camera mainCamera;

    public Transform PlayerPartnerGroundPosition;
    public Transform OpponentPartnerGroundPosition;
    public GameObject PlayerPartner;
    public GameObject EnemyPartner;
    /// <summary>
    /// Parent for the PlayerWalkFace targets, which sit 0.15 units above it; this class never moves
    /// it, so the ramp camera aims at a fixed point.
    /// </summary>
    public GameObject PlayerWalkRampFace;
    /// <summary>
    /// Each Text's parent object serves as a name panel, and one panel is shown per walk-in.
    /// </summary>
    public Text player1Name;
    public Text player2Name;


    //All movement points of camera in cutscene1 menu are below

    public GameObject StartTunnelPos, EndTunnelPos, LookAtTunnelPos1, LookAtTunnelPos2, movePoint1, movePoint2, movePoint3, movePoint4, movePoint5,movePoint6,movePoint7,movePoint8, PlayerFace1, PlayerFace2, PlayerWalk1, PlayerWalk1end, PlayerWalkCameraPoint1, PlayerWalkCameraPoint2, PlayerWalkFace, PlayerWalkFace1, GroundPositionStand1;
                                                                                


    /// <summary>
    /// Of these flags, only check1 is read by FixedUpdate. The others are set and cleared by the
    /// coroutines alongside the Upercheck flags.
    /// </summary>
    public bool check1, check2, check3,check4,check5,check6,check7;

    /// <summary>
    /// Base rate in units per second for the MoveTowards calls in FixedUpdate: the tunnel flight
    /// uses 4x, the ramp walk 2x and the ring shots 1x. For example, with speed 10 and a 0.02 s
    /// fixed step, the ramp walk moves 0.4 units per step.
    /// </summary>
    public float speed = 10f;

    public GameObject PlayerPartnerWalk1, PlayerPartnerWalk1End, GroundPositionPartnerStand1;
    /// <summary>
    /// Upercheck1 makes FixedUpdate aim and move the camera; Upercheck2 does the same and also
    /// walks the characters. check1 outranks both, and Upercheck1 outranks Upercheck2, so a
    /// coroutine must clear the higher flag before the lower one takes effect.
    /// </summary>
    public bool Upercheck1, Upercheck2;

    // 3 variations
    public Material[] materialsArray;

    /// <summary>
    /// Start copies entries 0 to 3 of the chosen variation onto materialsArray entries 0 to 3, so
    /// each of these arrays needs at least four elements.
    /// </summary>
    public Texture[] texturesArrayVariation1; // Array of 4 slots for the first variation
    public Texture[] texturesArrayVariation2; // Array of 4 slots for the second variation
    public Texture[] texturesArrayVariation3; // Array of 4 slots for the third variation

    /// <summary>
    /// animator belongs to player1 and animator1 to PlayerPartner; RampWalk sets both and
    /// InRingCutscene reuses them.
    /// </summary>
    public Animator animator1;
    public Animator animator;

    /// <summary>
    /// Random stage skin, 1 to 3 inclusive, chosen in Start.
    /// </summary>
    public int StageNumber;

    /// <summary>
    /// Runs before Start, so the shared stage is active and in its fixed pose before the first
    /// frame; Start applies the same pose again.
    /// </summary>
    private void Awake()
	{
		Debug.Log("Awake warm up");
		
		Share = this;
		
		HeaderMenuListener.Share.Stage.SetActive(true);
		HeaderMenuListener.Share.Stage.transform.position = new Vector3(0, 0.3600006f, 0.1099987f);
		HeaderMenuListener.Share.Stage.transform.rotation = Quaternion.Euler(0, 180, 0);
		HeaderMenuListener.Share.StageDisabledObjects.SetActive(true);
		
	}

	// Use this for initialization
	void Start()
    {
        HeaderMenuListener.Share.Stage.transform.position = new Vector3(0, 0.3600006f, 0.1099987f);
        HeaderMenuListener.Share.Stage.transform.rotation = Quaternion.Euler(0, 180, 0);

        // All four tagged characters must exist when Start runs, because Delay moves them at once.
        player1 = GameObject.FindGameObjectWithTag("Player1");
        player2 = GameObject.FindGameObjectWithTag("Player2");

		PlayerPartner = GameObject.FindGameObjectWithTag("PlayerPartner");
		EnemyPartner = GameObject.FindGameObjectWithTag("EnemyPartner");

        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        Cam2.SetActive(false);

		// Hides both name panels until each walk-in shows its own.
		player1Name.gameObject.transform.parent.gameObject.SetActive(false);
		player2Name.gameObject.transform.parent.gameObject.SetActive(false);

        UFEBridgeScript.instance.HeaderMenu.SetActive(false);

        // Stops the current music; the crowd clip is assigned and played below, after the cutscene
        // chain has started.
        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().Stop();

        // The int overload of Random.Range excludes its maximum, so StageNumber is 1, 2 or 3 and
        // exactly one of the three blocks below runs.
        StageNumber = Random.Range(1, 4);
		if (StageNumber == 1)
        {
              materialsArray[0].mainTexture = texturesArrayVariation1[0];
              materialsArray[1].mainTexture = texturesArrayVariation1[1];
              materialsArray[2].mainTexture = texturesArrayVariation1[2];
              materialsArray[3].mainTexture = texturesArrayVariation1[3];
        }
        if (StageNumber == 2)
        {
             materialsArray[0].mainTexture = texturesArrayVariation2[0];
              materialsArray[1].mainTexture = texturesArrayVariation2[1];
              materialsArray[2].mainTexture = texturesArrayVariation2[2];
              materialsArray[3].mainTexture = texturesArrayVariation2[3];
        }
        if (StageNumber == 3)
        {
            materialsArray[0].mainTexture = texturesArrayVariation3[0];
              materialsArray[1].mainTexture = texturesArrayVariation3[1];
              materialsArray[2].mainTexture = texturesArrayVariation3[2];
              materialsArray[3].mainTexture = texturesArrayVariation3[3];
        }

        // StartCoroutine runs Delay up to its first yield before returning, so the characters are
        // already parked when the crowd sound starts.
        StartCoroutine(Delay());

		BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.CrowedSound;
		BackgroundMusicController.instance.play();
	}



	/// <summary>
	/// Cutscene 1 is a timed camera sequence of 4, 4.5 and 6 seconds. Each stage teleports Cam1 to
	/// a start point and sets the flags and targets that FixedUpdate follows; RampWalk is started
	/// at the end.
	/// </summary>
	IEnumerator Delay()
	{
		// Parks all four characters 50 units below the origin until a cutscene places them.
		player1.transform.position = new Vector3(0, -50, 0);
		PlayerPartner.transform.position = new Vector3(0, -50, 0);
		EnemyPartner.transform.position = new Vector3(0, -50, 0);
        player2.transform.position = new Vector3(0, -50, 0);
        
        // skip intro and start game immediately
		if (GameConstants.MapLevelNo == 1 || GameConstants.MapLevelNo == 2 || GameConstants.MapLevelNo == 3)
		{
			// The intro is skipped only when MapLevelNo is 1, 2 or 3 and getCurrentPlayer()
			// returns 27. StartGame is then scheduled with zero delay, and the coroutine ends
			// before any camera moves.
			if (GameConstants.getCurrentPlayer() - 26 == 1)
			{
				Invoke("StartGame", 0);
				yield break;
			}
		}
		Cam1.transform.position = StartTunnelPos.transform.position;
        // From here FixedUpdate flies Cam1 from StartTunnelPos toward EndTunnelPos at four times
        // speed.
        check1 = true;
        yield return new WaitForSeconds(4);
        Cam1.transform.position = movePoint3.transform.position;
        check2 = true;
        check1 = false;
        // check1 is cleared first because it outranks Upercheck1. From here Cam1 turns toward
        // LookAtTunnelPos2 while moving to movePoint4.
        Upercheck1 = true;
        Debug.Log("upper check1    true");
		CamPostion = Cam1;
        TunnelPosition = LookAtTunnelPos2;
        MovePoint = movePoint4;
        yield return new WaitForSeconds(4.5f);
        Cam1.transform.position = movePoint1.transform.position;
        check2 = false;
        check3 = true;
        CamPostion = Cam1;
        TunnelPosition = LookAtTunnelPos1;
        MovePoint = movePoint2;
        yield return new WaitForSeconds(6);

        StartCoroutine("RampWalk");
	}

    public void SkipCutscene()
	{
        // Skips the whole intro; StartGame's teardown also ends the running Delay coroutine.
        StartGame();
	}

    /// <summary>
    /// Cutscene 2 shows player1 and PlayerPartner walking the ramp for 6 seconds while Cam2 tracks
    /// them, then starts InRingCutscene.
    /// </summary>
    IEnumerator RampWalk()
	{
		// This is CUTSCENE 2

		//Cutscene 1 necessary variables are false
        Cam1.SetActive(false);
        check2 = false;
        check1 = false;
        check3 = false;
		
		// Waits at least one frame after Cam1 is disabled before the characters are rearranged.
		yield return new WaitForSeconds(0f);
		///setting cutscene 2 characters
		player1.transform.localScale = Vector3.one * 5.2f;
		player1.transform.localPosition = new Vector3(0, 0, 0);
        player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        
        // The world position set from the walk start point overrides the zeroed local position set
        // just above.
        player1.transform.position = PlayerWalk1.transform.position;

        PlayerPartner.transform.localPosition = new Vector3(0, 0, 0);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);
        PlayerPartner.transform.position = PlayerPartnerWalk1.transform.position;
		PlayerPartner.transform.localScale = Vector3.one * 5.2f;
		
        player2.transform.localScale = Vector3.one*5.2f;
        player2.transform.localRotation = Quaternion.Euler(0f, 270f, 0);
        // The opponent pair is prepared here but kept inactive until WarmupPlayer2.
        player2.gameObject.SetActive(false);


        EnemyPartner.transform.localScale = Vector3.one * 5.2f;
		EnemyPartner.transform.localRotation = Quaternion.Euler(0f, 270f, 0);
        EnemyPartner.gameObject.SetActive(false);
        
        

        player1Name.text = GameConstants.getPlayerName();
		player1Name.gameObject.transform.parent.gameObject.SetActive(true);
		player2Name.gameObject.transform.parent.gameObject.SetActive(false);

        // Gets or adds an Animator, then loads MC_ControllerNew from a Resources folder; the as
        // cast gives null if the loaded asset is not a RuntimeAnimatorController.
        animator = player1.GetComponent<Animator>();
        if(animator == null)
        {
        //If Animator object doesn't exist, then create it.
        animator = player1.AddComponent<Animator>();
        }
        animator.runtimeAnimatorController = Resources.Load ("MC_ControllerNew") as RuntimeAnimatorController;     
        animator.Play("Entrance");
        animator1 = PlayerPartner.GetComponent<Animator>();     
        if(animator1 == null)
        {
        //If Animator object doesn't exist, then create it.
        animator1 = PlayerPartner.AddComponent<Animator>();
        }
        animator1.runtimeAnimatorController = Resources.Load ("MC_ControllerNew") as RuntimeAnimatorController;   
        animator1.Play("Entrance1");

        Cam2.SetActive(true);

        Cam2.transform.position = PlayerWalkCameraPoint1.transform.position;
        Cam2.transform.localRotation = Quaternion.Euler(-4.77f, 180f, 0);

        // No physics step runs between these lines and the yield below, so the targets assigned
        // after the flags are in place before FixedUpdate reads them.
        Upercheck1 = false;
        Debug.Log("upper check1    false");
        check6 = true;
        Upercheck2 = true;

        Transform current = SearchHierarchyForBone(player1.transform,"mixamorig:Spine");
        PlayerWalkFace.transform.parent = PlayerWalkRampFace.transform;
        PlayerWalkFace.transform.localPosition = new Vector3(0, 0.15f, 0);
        CamPostion = Cam2;
        TunnelPosition = PlayerWalkFace;
        MovePoint = PlayerWalkCameraPoint2;
        PlayerPosition = player1;
        PlayerPartnerPosition = PlayerPartner;
        

        yield return new WaitForSeconds(6);

        StartCoroutine(InRingCutscene());

    }

    /// <summary>
    /// Cutscene 3 places player1 and PlayerPartner in the ring and plays their jump animations. For
    /// 14 seconds Cam2 moves from movePoint5 to movePoint6 while looking at player1's spine, then
    /// WarmupPlayer2 starts.
    /// </summary>
    IEnumerator InRingCutscene()
	{
		// This is CUTSCENE 3

		HeaderMenuListener.Share.StageDisabledObjects.SetActive(false);
        check6 = false;
        Upercheck2 = false;

        // Reparenting, then zeroing the local position, snaps player1 onto the GroundPosition
        // anchor.
        player1.transform.parent = GroundPosition;
		player1.transform.localPosition = new Vector3(0, 0, 0);
        player1.transform.localRotation = Quaternion.Euler(0f, -160 ,0); //This rotation makes player face towards camera

        PlayerPartner.transform.parent = PlayerPartnerGroundPosition;
		PlayerPartner.transform.localPosition = new Vector3(0, 0, 0);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0f, -160 ,0);

        Cam2.transform.position = movePoint5.transform.position;

		// PlayerFace1 becomes a child of the spine bone, 0.1 units up, so the camera target
		// follows the animated torso. If the bone is absent, current is null, PlayerFace1 is
		// unparented and its offset becomes a world position.
		Transform current = SearchHierarchyForBone(player1.transform, "mixamorig:Spine");
		PlayerFace1.transform.parent = current;
		PlayerFace1.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		
        check4 = true;
        Upercheck1 = true;
        Debug.Log("upper check1    true");

        CamPostion = Cam2;
        TunnelPosition = PlayerFace1;
		MovePoint = movePoint6;
        
		animator.Play("Jump");
		animator1.Play("Jump1");
		yield return new WaitForSeconds(14);
        // Setting parent keeps the world pose, so the pair stays where it is but now hangs under
        // the stand anchors.
        player1.transform.parent = GroundPositionStand1.transform;
        PlayerPartner.transform.parent = GroundPositionPartnerStand1.transform;

        check4 = false;
        Upercheck1 = false;
        Debug.Log("upper check1    false");

        StartCoroutine(WarmupPlayer2());
    }

    /// <summary>
    /// Cutscene 4 repeats the ramp walk and ring entrance for player2 and EnemyPartner, reusing the
    /// ramp points and Cam2. It then schedules StartGame 14 seconds after the ring shot begins.
    /// </summary>
    IEnumerator WarmupPlayer2()
	{
		// This is CUTSCENE 4
		player2.transform.localScale = Vector3.one * 5.2f;
		player2.transform.localRotation = Quaternion.Euler(0f, 270f, 0);

		EnemyPartner.transform.localScale = Vector3.one * 5.2f;
		EnemyPartner.transform.localRotation = Quaternion.Euler(0f, 270f, 0);

		// The first pair is deactivated here and, further down, snapped onto their stand anchors
		// while inactive.
		player1.gameObject.SetActive(false);
        PlayerPartner.gameObject.SetActive(false);
        
        // stop camera action and some important stuff!!!
        check6 = false;
        Upercheck2 = false;

        check4 = false;
        Upercheck1 = false;
        Debug.Log("upper check1    false");


        yield return new WaitForSeconds(0f);

        HeaderMenuListener.Share.StageDisabledObjects.SetActive(true);
        
        player2.gameObject.SetActive(true);
        
        EnemyPartner.gameObject.SetActive(true);
        
        player1Name.gameObject.transform.parent.gameObject.SetActive(false);
		player2Name.gameObject.transform.parent.gameObject.SetActive(true);

		player2Name.text = UFEBridgeScript.instance.enemyName;

		player1.transform.localPosition = new Vector3(0, 0, 0);
        player1.transform.localRotation = Quaternion.Euler(0, 0, 0);

		PlayerPartner.transform.localPosition = new Vector3(0, 0, 0);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);

        player2.transform.position = PlayerWalk1.transform.position;
        EnemyPartner.transform.position = PlayerPartnerWalk1.transform.position;

        // animator2 and animator3 are locals, so the animator fields keep referring to the first
        // pair.
        var animator2 = player2.GetComponent<Animator>();
        if(animator2 == null)
        {
        //If Animator object doesn't exist, then create it.
        animator2 = player2.AddComponent<Animator>();
        }
        animator2.runtimeAnimatorController = Resources.Load ("MC_ControllerNew") as RuntimeAnimatorController;     
        animator2.Play("Entrance");
        var animator3 = EnemyPartner.GetComponent<Animator>();    
        if(animator3 == null)
        {
        //If Animator object doesn't exist, then create it.
        animator3 = EnemyPartner.AddComponent<Animator>();
        }
        animator3.runtimeAnimatorController = Resources.Load ("MC_ControllerNew") as RuntimeAnimatorController;   
        animator3.Play("Entrance1");




        Cam2.transform.position = PlayerWalkCameraPoint1.transform.position;
        Cam2.transform.localRotation = Quaternion.Euler(-4.77f, 180f, 0);

        // player2's spine is found now but is only used after the walk, as the parent of
        // PlayerFace2.
        Transform current = SearchHierarchyForBone(player2.transform,"mixamorig:Spine");
        PlayerWalkFace1.transform.parent = PlayerWalkRampFace.transform;
        PlayerWalkFace1.transform.localPosition = new Vector3(0, 0.15f, 0);
        

        check7 = true;
        Upercheck2 = true;

        // These zero rotations replace the 270 degree turns set at the top, giving this pair the
        // same heading as the first pair.
        player2.transform.localRotation = Quaternion.Euler(0, 0, 0);
		EnemyPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);

        CamPostion = Cam2;
        TunnelPosition = PlayerWalkFace1;
        MovePoint = PlayerWalkCameraPoint2;
        PlayerPosition = player2;
        PlayerPartnerPosition = EnemyPartner;

        yield return new WaitForSeconds(6f);

        HeaderMenuListener.Share.StageDisabledObjects.SetActive(false);
        check7 = false;
        Upercheck2 = false;
        // Upercheck1 takes over from Upercheck2, so the walk stops and Cam2 only looks and moves.
        Upercheck1 = true;
        Debug.Log("upper check1    true    uppercheck2 false");

        player2.transform.parent = GroundPosition2;
		player2.transform.localPosition = new Vector3(0, 0, 0);
        player2.transform.localRotation = Quaternion.Euler(0, 90, 0);

        EnemyPartner.transform.parent = OpponentPartnerGroundPosition;
		EnemyPartner.transform.localPosition = new Vector3(0, 0, 0);
        EnemyPartner.transform.localRotation = Quaternion.Euler(0, 90, 0);

        Cam2.transform.position = movePoint7.transform.position;

		// PlayerFace2 sits on the spine with no offset, unlike PlayerFace1's 0.1 units.
		PlayerFace2.transform.parent = current;
		PlayerFace2.transform.localPosition = new Vector3(0, 0, 0);
        
        check5 = true;

        CamPostion = Cam2;
        TunnelPosition = PlayerFace2;
        MovePoint = movePoint8;
        
        animator2.Play("Jump");
        animator3.Play("Jump1");

		
        // The coroutine ends without another yield; Invoke calls StartGame after 14 seconds while
        // FixedUpdate keeps running the ring shot.
        Invoke("StartGame",14f);



    }


    /// <summary>
    /// Only one branch runs per step: check1 first, then Upercheck1, then Upercheck2. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed step, so all branches use the same step
    /// length. MoveTowards never overshoots, so a camera or walker stops at its target and stays
    /// there while its flag is set.
    /// </summary>
    void FixedUpdate()
    {
        if (check1)
        {
            float step = speed * Time.fixedDeltaTime;
            Cam1.transform.position = Vector3.MoveTowards(Cam1.transform.position, EndTunnelPos.transform.position, step*4);
        }else if (Upercheck1)
        {
            // CamPostion, TunnelPosition and MovePoint must be assigned whenever either Upercheck
            // flag is true, since this branch dereferences them.
            CamPostion.transform.LookAt(TunnelPosition.transform);
            float step = speed * Time.deltaTime;
            CamPostion.transform.position = Vector3.MoveTowards(CamPostion.transform.position, MovePoint.transform.position, step*1);
        }
        else if(Upercheck2)
        {
            CamPostion.transform.LookAt(TunnelPosition.transform);
            float step = speed * Time.deltaTime;
            CamPostion.transform.position = Vector3.MoveTowards(CamPostion.transform.position, MovePoint.transform.position, step * 2);
            // Both walkers move at twice the base step toward fixed end points that both pairs
            // share.
            PlayerPosition.transform.position = Vector3.MoveTowards(PlayerPosition.transform.position, PlayerWalk1end.transform.position, step * 2);
            PlayerPartnerPosition.transform.position = Vector3.MoveTowards(PlayerPartnerPosition.transform.position, PlayerPartnerWalk1End.transform.position, step * 2);
        }
    }

	/// <summary>
	/// Ends the intro and starts the match. It hides the banner ad when the match setting is 1 and
	/// a UI object exists. Outside story mode it picks an enemy and opens the fight; in story mode
	/// it opens the story opening screen.
	/// </summary>
	public void StartGame()
	{
		HeaderMenuListener.Share.StageDisabledObjects.SetActive(false);
        
        check5 = false;
        Upercheck1 = false;


        GameObject ui = GameObject.FindGameObjectWithTag("UI");
        if (AdConstants.shouldBannerShowInMatch == 1)
		{
	        if (ui != null)
	        {
		        ui.GetComponent<AdController>().HideBannerAd();
	        }
		}
		
		if (UFE.gameMode != GameMode.StoryMode)
		{
			UFEBridgeScript.instance.selectEnemy();
			UFEBridgeScript.instance.fightMenuCalled();
		} else
		{
			UFE.StartStoryModeOpeningScreen();
		}

		// Sets the main camera for the fight view: a 30 degree field of view and a 0.1 near clip
		// plane.
		mainCamera.fieldOfView = 30f;
		mainCamera.nearClipPlane = 0.1f;

		// Destroy takes effect at the end of the frame, so the calls below still run after the
		// root of this object's hierarchy is marked for removal.
		Destroy(transform.root.gameObject);

		Destroy(player1);
		Destroy(player2);
		Destroy(PlayerPartner);
		Destroy(EnemyPartner);
	}

	/// <summary>
	/// This function is recursion function that is used to get the exact bones
	/// for positioning the camera according to character's face position
	/// </summary>
	/// <returns>The hierarchy for bone.</returns>
	/// <param name="current">Current.</param>
	/// <param name="name">Name.</param>
	Transform SearchHierarchyForBone(Transform current,string name) {
		// if current name is required bone, return it 
		if (current.name == name) return current;
		// otherwise
		for (int i = 0; i < current.childCount; ++i) { //for each child:
			// Depth-first search: each child's whole subtree is searched before its next sibling,
			// and the first match wins. For example, for Hips > Spine > Spine1, searching from
			// Hips for Spine returns at the second level without visiting Spine1.
			var found = SearchHierarchyForBone(current.GetChild(i),name); // recursive call
			if (found != null) return found;                            // return result
		}
		// if not found, return nothing
		return null;
	}

	

	/// <summary>
	/// Hook for UI buttons; passes the clip to BackgroundMusicController to play.
	/// </summary>
	public void ButtonSound(AudioClip ButtonSound)
	{
		BackgroundMusicController.instance.playButtonSound(ButtonSound);
	}
}
