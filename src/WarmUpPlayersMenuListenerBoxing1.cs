/*
 * Runs the pre-match entrance sequence for a boxing warm-up scene, then hands off to the fight.
 * Awake and Start prepare the stage and hide both fighter pairs, then Delay plays an environment
 * camera shot. After that wait it picks one of four entrances (ramp walk, car, bike or corridor),
 * and each entrance ends by starting InRingCutscene. The first pass runs with EnemyEntrance false
 * and shows the player's pair. InRingCutscene then flips that flag and restarts Delay, so the same
 * sequence plays for the enemy pair before StartGame destroys the cutscene objects. The three skip
 * buttons jump ahead at each stage, and FixedUpdate moves characters and vehicles while the
 * entrance flags are set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WarmUpPlayersMenuListenerBoxing1 : MonoBehaviour 
{
    public GameObject player1;
    public GameObject Cam1;
    public GameObject Cam2;
    public GameObject player2;
    public GameObject PlayerPartner;
    public GameObject EnemyPartner;

    public Text player1Name;
    public Text player2Name;

    public GameObject playerStage;
    public GameObject DisableObjects;
    public GameObject DisableObjects2;
    /// <summary>
    /// Set in Awake to the most recent instance, so any later instance replaces the earlier one.
    /// </summary>
    public static WarmUpPlayersMenuListenerBoxing1 Share;
    public Material[] Skyboxes;


    private Camera mainCamera;

    public GameObject PlayerWalk1;
    public GameObject PlayerWalk1end;
    public GameObject GroundPositionStand1;
    public bool check5 = false;
    public bool check6 = false;

    public GameObject PlayerPartnerWalk1;
    public GameObject PlayerPartnerWalk1End;
    public GameObject GroundPositionPartnerStand1;
    public bool Upercheck1 = false;
    public bool Upercheck2 = false;
    public Material[] materialsArray;
    public Texture[] texturesArrayVariation1;
    public Texture[] texturesArrayVariation2;
    public Texture[] texturesArrayVariation3;
    
    public Animator animator1;
    public Animator animator;
    public int StageNumber;

    public GameObject car;
    public GameObject player1Sit;
    public GameObject playerPartnerSit;
    public GameObject bike;
    public GameObject bike1;
    public GameObject player1SitBike;
    public GameObject playerPartnerSitBike;
    public GameObject playerCorridorPos;
    public GameObject PartnerCorridorPos;
    public GameObject playerCorridorPosEnd;
    public GameObject PartnerCorridorPosEnd;
    /// <summary>
    /// Indices read here: 0 and 1 are the player and partner car clips, 2 is the corridor clip for
    /// both, and 3 is the bike clip for both. 5 and 6 are the ring-side clips for the player and
    /// partner, and 8 and 7 are the enemy's in-ring clips for the fighter and partner. The array
    /// must hold at least nine entries.
    /// </summary>
    public AnimationClip[] animSet;
    /// <summary>
    /// Rebuilt on every clip swap, each time wrapping whatever controller the animator holds at
    /// that moment.
    /// </summary>
    AnimatorOverrideController overrideController;
    AnimatorOverrideController overrideController1;
    public bool corridorCheck = false;
    public bool carCheck = false;
    public bool bikeCheck = false;
    public GameObject PlayerPosition;
    public GameObject PlayerPartnerPosition;

    public Transform GroundPosition;
    public Transform PlayerPartnerGroundPosition;

    public Transform PlayerStandOnRingSide;
    public Transform PartnerStandOnRingSide;
    public float speed = 10;
    /// <summary>
    /// Index 0 is shown during Delay's wait, 1 during an entrance, and 2 during the in-ring scene.
    /// At least three buttons are required.
    /// </summary>
    public Button[] SkipButtons;

    /// <summary>
    /// Zero means "pick an entrance". Delay and skipButton1 draw 1 ramp, 2 car, 3 bike or 4
    /// corridor, and the end of the player's entrance resets it to 0 so the enemy gets a fresh
    /// draw.
    /// </summary>
    public int rand;

    /// <summary>
    /// False while the player's pair enters. Once it is set true, Delay swaps player1 and
    /// PlayerPartner to the enemy pair, and the next InRingCutscene goes on to StartGame.
    /// </summary>
    public bool EnemyEntrance;
    /// <summary>
    /// Handle used by skipButton3 and by InRingCutscene's own tail to stop the running ring scene.
    /// </summary>
    Coroutine ringCutScene;
    /// <summary>
    /// Handle to the running entrance, kept so skipButton2 can stop it before it starts a second
    /// InRingCutscene itself.
    /// </summary>
    Coroutine RampCarBikeCorCutscene;

    /// <summary>
    /// Runs before Start, so the stage and a single ring are visible before the characters are
    /// looked up.
    /// </summary>
    void Awake()
    {

        Debug.Log("Awake warm up");
        Share = this;
        HeaderMenuListener.Share.Stage.SetActive(true);
        HeaderMenuListener.Share.Stage.transform.position = new Vector3(0f, 0.3600006f, 0.1099987f);
        HeaderMenuListener.Share.Stage.transform.rotation = Quaternion.Euler(0, 180, 0);
        HeaderMenuListener.Share.StageDisabledObjects.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            HeaderMenuListener.Share.ringsRigged[i].SetActive(false);

        }
        // The upper bound is exclusive, so the result is 0, 1 or 2. ringsRigged therefore needs at
        // least three entries, and exactly one ring ends up active.
        int ring = Random.Range(0, 3);
        HeaderMenuListener.Share.ringsRigged[ring].SetActive(true);
    }
    // Use this for initialization
    void Start ()
    {
        GameConstants.tutorialOn = true;
        // All three skip buttons start hidden; Delay and the entrances reveal them one at a time.
        for (int i = 0; i < 3; i++)
        {
            SkipButtons[i].gameObject.SetActive(false);
        }

        HeaderMenuListener.Share.Stage.transform.position = new Vector3(0f, 0.3600006f, 0.1099987f);
        HeaderMenuListener.Share.Stage.transform.rotation = Quaternion.Euler(0, 180, 0);
        player1 = GameObject.FindGameObjectWithTag("Player1");
        PlayerPartner = GameObject.FindGameObjectWithTag("PlayerPartner");

        player2 = GameObject.FindGameObjectWithTag("Player2");
        EnemyPartner = GameObject.FindGameObjectWithTag("EnemyPartner");
        
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // The cage is remembered in GameConstants and hidden here, and StartGame may show it
        // again.
        if(GameObject.FindGameObjectWithTag("Gate") != null)
        {
            GameConstants.cageRefrence = GameObject.FindGameObjectWithTag("Gate");
            GameConstants.cageRefrence.SetActive(false);
        }
       
        Cam2.SetActive(false);

        player1Name.gameObject.transform.parent.gameObject.SetActive(false);
        player2Name.gameObject.transform.parent.gameObject.SetActive(false);
     

        UFEBridgeScript.instance.HeaderMenu.SetActive(false);

       BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().Stop();
        
        // Parks the enemy pair far below the stage so it stays out of view until its own entrance
        // moves it.
        player2.transform.localPosition = new Vector3(0,-100f,0);
        EnemyPartner.transform.localPosition = new Vector3(0,-100f,0);
        StartCoroutine(Delay());
        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.CrowedSound;
        BackgroundMusicController.instance.play();
        if (AdConstants.shouldBannerShowInMatch == 1)
        {
            GameObject UI = GameObject.FindGameObjectWithTag("UI");
            UI.GetComponent<AdController>().ShowBannerAd();
        }
        
    }


    /// <summary>
    /// Runs once for each side: first for the player's pair, then again from InRingCutscene or
    /// skipButton3 after EnemyEntrance has been set true.
    /// </summary>
    IEnumerator Delay()
    {
        car.SetActive(false);
        bike.SetActive(false);
        bike1.SetActive(false);
        // After this swap, every later use of player1 and PlayerPartner (including FixedUpdate and
        // the entrance coroutines) acts on the enemy pair.
        if (EnemyEntrance)
        {
            player1 = player2;
            PlayerPartner = EnemyPartner;
            Cam1.GetComponent<Animator>().Play("EnvironmentShow3", -1, 0);
            player1Name.gameObject.transform.parent.gameObject.SetActive(false);
        }
        animator = player1.GetComponent<Animator>();
        // Reloads the base controller on each pass, so the clip overrides from an earlier entrance
        // do not carry over to this character.
        animator.runtimeAnimatorController = Resources.Load("MC_ControllerNew") as RuntimeAnimatorController;
        if (animator == null)
        {
            animator = player1.AddComponent<Animator>();
        }

        animator1 = PlayerPartner.GetComponent<Animator>();
        animator1.runtimeAnimatorController = Resources.Load("MC_ControllerNew") as RuntimeAnimatorController;
        if (animator1 == null)
        {
            animator1 = PlayerPartner.AddComponent<Animator>();
        }

        SkipButtons[0].gameObject.SetActive(true);
        // Moves the entering pair below the stage during the camera shot; the chosen entrance then
        // places them at its own anchors.
        player1.transform.position = new Vector3(0, -50, 0);
        PlayerPartner.transform.position = new Vector3(0, -50, 0);

        if (!EnemyEntrance)
        {
            Cam1.GetComponent<Animator>().Play("EnvironmentShow", -1, 0);
        }
        // skipButton1 stops this coroutine during the wait and does what follows it itself.
        yield return new WaitForSeconds(6);
        if (!EnemyEntrance)
        {
            BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.cutSceneMusic1;
            BackgroundMusicController.instance.play();
        }
        else
        {
            BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.cutSceneMusic2;
            BackgroundMusicController.instance.play();
        }

        // A nonzero rand skips the draw, and Delay then ends without starting any entrance.
        if (rand == 0)
        {
            rand = Random.Range(1, 5);
            if (rand == 1)
            {
                // The entrance is started by name, and its handle is kept in
                // RampCarBikeCorCutscene for skipButton2.
                RampCarBikeCorCutscene = StartCoroutine("RampWalk",0);              
            }
            else if (rand == 2)
            {

                RampCarBikeCorCutscene = StartCoroutine("CarCutscene",0);
                
            }
            else if (rand == 3)
            {
                RampCarBikeCorCutscene = StartCoroutine("BikeCutscene", 0);
            }
            else if (rand == 4)
                {
                 RampCarBikeCorCutscene = StartCoroutine("CorridorWalk",0);
            }
        }

    }

    /// <summary>
    /// Seats both fighters in the car and lets FixedUpdate drive everything forward for 8 seconds,
    /// then starts the ring scene.
    /// </summary>
    IEnumerator CarCutscene()
    {
        SkipButtons[0].gameObject.SetActive(false);
        SkipButtons[1].gameObject.SetActive(true);
        yield return  new WaitForSeconds(0f);
        if (!EnemyEntrance)
        {
            player1Name.text = GameConstants.getPlayerName();
            player1Name.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            player2Name.gameObject.transform.parent.gameObject.SetActive(true);
            player2Name.text = UFEBridgeScript.instance.enemyName;
        }

        car.SetActive(true);
        car.transform.localPosition = new Vector3(-511.9f, -390.5f, -120.8f);
        Cam1.GetComponent<Animator>().Play("carCameraAnim", -1, 0);
        player1.transform.localScale = Vector3.one * 5.2f;
        player1.transform.localPosition = new Vector3(0f, 0f, 0f);
        player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // The local reset keeps the zero rotation just set, but the world position assignment
        // overrides the local position with the seat anchor.
        player1.transform.position = player1Sit.transform.position;

        PlayerPartner.transform.localPosition = new Vector3(0f, 0f, 0f);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);
        PlayerPartner.transform.position = playerPartnerSit.transform.position;
        PlayerPartner.transform.localScale = Vector3.one * 5.2f;
        // Wraps the current controller and replaces the clip in its "clip" state, so Play("clip")
        // runs animSet[0] without editing the controller asset.
        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        overrideController["clip"] = animSet[0];
        animator.runtimeAnimatorController = overrideController;
        animator.Play("clip");
        

        overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
        overrideController1["clip"] = animSet[1];
        animator1.runtimeAnimatorController = overrideController1;
        animator1.Play("clip");

        // Makes FixedUpdate move the car and both riders by the same amount, so the fighters stay
        // seated while it drives.
        carCheck = true;
        yield return new WaitForSeconds(8);
        ringCutScene = StartCoroutine(InRingCutscene());

    }

    /// <summary>
    /// Same flow as CarCutscene with two bikes: the player rides bike and the partner rides bike1,
    /// and the ring scene follows after 6 seconds.
    /// </summary>
    IEnumerator BikeCutscene()
    {
        SkipButtons[0].gameObject.SetActive(false);
        SkipButtons[1].gameObject.SetActive(true);
        yield return  new WaitForSeconds(0f);
        if (!EnemyEntrance)
        {
            player1Name.text = GameConstants.getPlayerName();
            player1Name.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            player2Name.gameObject.transform.parent.gameObject.SetActive(true);
            player2Name.text = UFEBridgeScript.instance.enemyName;
        }
        bike.SetActive(true);
        bike1.SetActive(true);
        bike.transform.localPosition = new Vector3(-507.81f, -391.43f, -122.2f);
        bike1.transform.localPosition = new Vector3(-516.3f, -391.43f, -122.2f);


        Cam1.GetComponent<Animator>().Play("carCameraAnim", -1, 0);
        player1.transform.localScale = Vector3.one * 5.2f;
        player1.transform.localPosition = new Vector3(0f, 0f, 0f);
        player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        player1.transform.position = player1SitBike.transform.position;

        PlayerPartner.transform.localPosition = new Vector3(0f, 0f, 0f);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);
        PlayerPartner.transform.position = playerPartnerSitBike.transform.position;
        PlayerPartner.transform.localScale = Vector3.one * 5.2f;
        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        // Both riders use the same bike clip, animSet[3].
        overrideController["clip"] = animSet[3];
        animator.runtimeAnimatorController = overrideController;
        animator.Play("clip");

        overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
        overrideController1["clip"] = animSet[3];
        animator1.runtimeAnimatorController = overrideController1;
        animator1.Play("clip");

        // Makes FixedUpdate move each rider at its bike's speed: 8 for the player and bike, 6 for
        // the partner and bike1.
        bikeCheck = true;
        yield return  new WaitForSeconds(6);
        ringCutScene = StartCoroutine(InRingCutscene());

    }

    /// <summary>
    /// Unlike the other entrances, this one has no initial yield, so positions and animation change
    /// in the same frame that it starts.
    /// </summary>
    IEnumerator CorridorWalk()
    {
        SkipButtons[0].gameObject.SetActive(false);
        SkipButtons[1].gameObject.SetActive(true);
        if (!EnemyEntrance)
        {
            player1Name.text = GameConstants.getPlayerName();
            player1Name.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            player2Name.gameObject.transform.parent.gameObject.SetActive(true);
            player2Name.text = UFEBridgeScript.instance.enemyName;
        }
        // The corridor uses a scale of 10, while the other entrances and the ring use 5.2.
        player1.transform.localScale = Vector3.one * 10f;
        player1.transform.localPosition = new Vector3(0f, 0, 0f);
        player1.transform.localRotation = Quaternion.Euler(0, -90, 0);
        player1.transform.position = playerCorridorPos.transform.position;

        PlayerPartner.transform.localPosition = new Vector3(0f, 0f, 0f);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, -90, 0);
        PlayerPartner.transform.position = PartnerCorridorPos.transform.position;
        PlayerPartner.transform.localScale = Vector3.one * 10f;
        overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
        overrideController["clip"] = animSet[2];
        animator.runtimeAnimatorController = overrideController;
        animator.Play("clip");

        overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
        overrideController1["clip"] = animSet[2];
        animator1.runtimeAnimatorController = overrideController1;
        animator1.Play("clip");
        Cam2.SetActive(true);
        // Makes FixedUpdate slide both fighters along -X at 8 units per second until the flag is
        // cleared after 6 seconds.
        corridorCheck = true;

        // Parenting Cam2 to player1 makes the camera follow the walking fighter at a fixed offset.
        Cam2.transform.parent = player1.transform;
        Cam2.transform.localPosition = new Vector3(0.54f, 1.14f, 1.63f);
        Cam2.transform.localRotation = Quaternion.Euler(0, 180, 0);

        yield return new WaitForSeconds(6);
        corridorCheck = false;
        Cam2.SetActive(false);
        ringCutScene = StartCoroutine(InRingCutscene());

    }

    /// <summary>
    /// Walks both fighters from their ramp start markers toward the end markers using the base
    /// controller's Entrance states, with Cam2 attached to player1.
    /// </summary>
    IEnumerator RampWalk()
    {
        SkipButtons[0].gameObject.SetActive(false);
        SkipButtons[1].gameObject.SetActive(true);
        yield return  new WaitForSeconds(0f);
        if (!EnemyEntrance)
        {
            player1Name.text = GameConstants.getPlayerName();
            player1Name.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            player2Name.gameObject.transform.parent.gameObject.SetActive(true);
            player2Name.text = UFEBridgeScript.instance.enemyName;
        }
        player1.transform.localScale = Vector3.one * 5.2f;
        player1.transform.localPosition = new Vector3(0f, 0, 0f);
        player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
        player1.transform.position = PlayerWalk1.transform.position;

        PlayerPartner.transform.localPosition = new Vector3(0f, 0, 0f);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);
        PlayerPartner.transform.position = PlayerPartnerWalk1.transform.position;
        PlayerPartner.transform.localScale = Vector3.one * 5.2f;


        // These are states in MC_ControllerNew itself, so no override controller is built for this
        // entrance.
        animator.Play("Entrance");
        animator1.Play("Entrance1");
        Cam2.SetActive(true);
        Cam2.transform.parent = player1.transform;
        Cam2.transform.localPosition = new Vector3(0.5f, 0.99f, 1.21f);
        Cam2.transform.localRotation = Quaternion.Euler(-3.88f, 180, 0);
        // FixedUpdate reads Upercheck2 to move the pair. InRingCutscene clears both flags.
        check6 = true;
        Upercheck2 = true;
        // FixedUpdate moves these references, which point to whichever pair is entering at the
        // time.
        PlayerPosition = player1;
        PlayerPartnerPosition = PlayerPartner;

        yield return new WaitForSeconds(6);
        Cam2.SetActive(false);
        ringCutScene = StartCoroutine(InRingCutscene());

    }

    /// <summary>
    /// Reached from the end of each entrance or from skipButton2. It plays the in-ring arrival,
    /// then either hands over to the enemy's entrance or ends the sequence.
    /// </summary>
    IEnumerator InRingCutscene()
    {
        // Clearing these flags stops all the vehicle and corridor motion in FixedUpdate, including
        // when an entrance was cut short by skipButton2.
        corridorCheck = false;
        carCheck = false;
        bikeCheck = false;

        SkipButtons[1].gameObject.SetActive(false);
        SkipButtons[2].gameObject.SetActive(true);
        if (!EnemyEntrance)
        {
            player1Name.text = GameConstants.getPlayerName();
            player1Name.gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            player2Name.gameObject.transform.parent.gameObject.SetActive(true);
            player2Name.text = UFEBridgeScript.instance.enemyName;
        }
        Cam2.SetActive(false);
        Cam1.GetComponent<Animator>().Play("RingWalk");
        HeaderMenuListener.Share.StageDisabledObjects.SetActive(false);
        check6 = false;
        Upercheck2 = false;
        // Parenting to the ground anchors and zeroing the local pose puts each fighter exactly on
        // its anchor, whatever position the entrance left it in.
        player1.transform.parent = GroundPosition;
        player1.transform.localScale = Vector3.one  * 5.2f;
        player1.transform.localPosition = new Vector3(0f, 0, 0);
        player1.transform.localRotation = Quaternion.Euler(0, -160, 0);

        PlayerPartner.transform.parent = PlayerPartnerGroundPosition;
        PlayerPartner.transform.localScale = Vector3.one  * 5.2f;
        PlayerPartner.transform.localPosition = new Vector3(0f, 0, 0);
        PlayerPartner.transform.localRotation = Quaternion.Euler(0, -160, 0);


        // The enemy pair uses override clips 8 and 7, while the player's pair uses the Jump states
        // in the base controller.
        if (EnemyEntrance)
        {
            overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            overrideController["clip"] = animSet[8];
            animator.runtimeAnimatorController = overrideController;
            animator.Play("clip");


            overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
            overrideController1["clip"] = animSet[7];
            animator1.runtimeAnimatorController = overrideController1;
            animator1.Play("clip");
        }
        else
        {
            animator.Play("Jump");
            animator1.Play("Jump1");
        }
            
        // skipButton3 can end the scene during this wait. It then stops ringCutScene so this tail
        // does not run as well.
        yield return new WaitForSeconds(10);

        // Changing the parent keeps the current world pose, so the fighters stay where the
        // animation left them under the new anchors.
        player1.transform.parent = GroundPositionStand1.transform;
        PlayerPartner.transform.parent = GroundPositionPartnerStand1.transform;
        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.CrowedSound;
        BackgroundMusicController.instance.play();
        // Only the player's pass takes this branch, because it sets EnemyEntrance true; the second
        // pass always takes the else branch.
        if (!EnemyEntrance)
        {
            EnemyEntrance = true;
            // Resetting rand lets the enemy's Delay draw a new entrance, which may match the
            // player's.
            rand = 0;

            SkipButtons[2].gameObject.SetActive(false);
            player1.transform.parent = PlayerStandOnRingSide.transform;
            PlayerPartner.transform.parent = PartnerStandOnRingSide.transform;
            player1.transform.localPosition = new Vector3(0, 0, 0);
            PlayerPartner.transform.localPosition = new Vector3(0, 0, 0);

            player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);

            overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            overrideController["clip"] = animSet[5];
            animator.runtimeAnimatorController = overrideController;
            animator.Play("clip");


            overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
            overrideController1["clip"] = animSet[6];
            animator1.runtimeAnimatorController = overrideController1;
            animator1.Play("clip");

            // Delay swaps player1 and PlayerPartner to the enemy pair, while the player's pair
            // stays at the ring-side anchors set above.
            StartCoroutine(Delay());

            StopCoroutine(ringCutScene);
            Debug.Log("inside iffffffff");

        }
        else
        {
            // Reached only after the enemy's in-ring scene.
            StartCoroutine("StartGame");
        }

    }


    /// <summary>
    /// Skips the remaining environment shot. It repeats what Delay does after its 6-second wait, so
    /// the music and entrance choice match a run without skipping.
    /// </summary>
    public void skipButton1()
    {
        // This stops the waiting Delay, so its own entrance draw cannot run as well as the one
        // below.
        StopAllCoroutines();
        if (!EnemyEntrance)
        {
            BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.cutSceneMusic1;
            BackgroundMusicController.instance.play();
        }
        else
        {
            BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.cutSceneMusic2;
            BackgroundMusicController.instance.play();
        }
        SkipButtons[0].gameObject.SetActive(false);

        // As in Delay, a nonzero rand leaves no entrance started, even though the next skip button
        // is still shown.
        if (rand == 0)
        {
            rand = Random.Range(1, 5);

            if (rand == 1)
            {
                RampCarBikeCorCutscene = StartCoroutine("RampWalk",0);
            }
            else if (rand == 2)
            {
                RampCarBikeCorCutscene = StartCoroutine("CarCutscene",0);
            }
            else if (rand == 3)
            {
                RampCarBikeCorCutscene = StartCoroutine("BikeCutscene",0);
            }
            else if (rand == 4)
            {
                RampCarBikeCorCutscene = StartCoroutine("CorridorWalk",0);
            }
        }
        SkipButtons[1].gameObject.SetActive(true);

    }
    /// <summary>
    /// Skips the rest of the current entrance and goes to the in-ring scene.
    /// </summary>
    public void skipButton2()
    {      
        SkipButtons[1].gameObject.SetActive(false);
        // InRingCutscene runs up to its first yield right away, clearing the motion flags and
        // placing the fighters before the entrance is stopped.
        ringCutScene = StartCoroutine(InRingCutscene());
        // Stopping the entrance prevents it from reaching its own StartCoroutine(InRingCutscene)
        // later, which would run the ring scene twice.
        StopCoroutine(RampCarBikeCorCutscene);
        SkipButtons[2].gameObject.SetActive(true);


    }
    /// <summary>
    /// Skips the in-ring wait by repeating the tail of InRingCutscene, apart from reparenting to
    /// the stand anchors.
    /// </summary>
    public void skipButton3()
    {
        BackgroundMusicController.instance.gameObject.GetComponent<AudioSource>().clip = BackgroundMusicController.instance.CrowedSound;
        BackgroundMusicController.instance.play();
        SkipButtons[2].gameObject.SetActive(false);
        // On the player's pass this moves the player's pair to the ring side and starts the
        // enemy's Delay; on the enemy's pass it goes to StartGame.
        if (!EnemyEntrance)
        {
            EnemyEntrance = true;
            rand = 0;


            player1.transform.parent = PlayerStandOnRingSide.transform;
            PlayerPartner.transform.parent = PartnerStandOnRingSide.transform;
            player1.transform.localPosition = new Vector3(0, 0, 0);
            PlayerPartner.transform.localPosition = new Vector3(0, 0, 0);

            player1.transform.localRotation = Quaternion.Euler(0, 0, 0);
            PlayerPartner.transform.localRotation = Quaternion.Euler(0, 0, 0);

            overrideController = new AnimatorOverrideController(animator.runtimeAnimatorController);
            overrideController["clip"] = animSet[5];
            animator.runtimeAnimatorController = overrideController;
            animator.Play("clip");


            overrideController1 = new AnimatorOverrideController(animator1.runtimeAnimatorController);
            overrideController1["clip"] = animSet[6];
            animator1.runtimeAnimatorController = overrideController1;
            animator1.Play("clip");

            StartCoroutine(Delay());
            // Stopping the ring scene keeps its 10-second wait from later repeating this same
            // hand-over and starting a second Delay.
            StopCoroutine(ringCutScene);
            Debug.Log("inside iffffffff");

        }
        else
        {
            StartCoroutine("StartGame");
        }

    }
    /// <summary>
    /// Each flag is checked independently, and in FixedUpdate Time.deltaTime is the fixed timestep.
    /// With a 0.02 s step, the 8-unit moves advance 0.16 units per step.
    /// </summary>
    private void FixedUpdate()
    {
        if (Upercheck2)
        {
            
            // With the default speed of 10, the ramp walk moves 15 units per second. MoveTowards
            // stops at the end marker instead of overshooting it.
            float step = speed * Time.deltaTime;
            PlayerPosition.transform.position = Vector3.MoveTowards(PlayerPosition.transform.position, PlayerWalk1end.transform.position, step * 1.5f);
            PlayerPartnerPosition.transform.position = Vector3.MoveTowards(PlayerPartnerPosition.transform.position, PlayerPartnerWalk1End.transform.position, step * 1.5f);
        }
        if (corridorCheck)
        {
            player1.transform.position += Vector3.left * Time.deltaTime * 8f;
            PlayerPartner.transform.position += Vector3.left * Time.deltaTime * 8f;

        }
        if (carCheck)
        {
            // The car and both riders share the same speed along +Z, so the riders keep their
            // seats relative to the car.
            car.transform.position += Vector3.forward * Time.deltaTime * 8f;
            player1.transform.position += Vector3.forward * Time.deltaTime * 8f;
            PlayerPartner.transform.position += Vector3.forward * Time.deltaTime * 8f;

        }
        if (bikeCheck)
        {
            // Each rider's speed matches its bike: the player moves with bike at 8 and the partner
            // with bike1 at 6.
            bike.transform.position += Vector3.forward * Time.deltaTime * 8f;
            bike1.transform.position += Vector3.forward * Time.deltaTime * 6f;
            player1.transform.position += Vector3.forward * Time.deltaTime * 8f;
            PlayerPartner.transform.position += Vector3.forward * Time.deltaTime * 6f;

        }
    }



    /// <summary>
    /// Ends the warm-up: it hides the stage extras and the banner, may show the cage, opens the
    /// fight or story flow, resets the camera, and destroys the cutscene objects.
    /// </summary>
    public void StartGame()
    {
        HeaderMenuListener.Share.StageDisabledObjects.SetActive(false);
        check5 = false;
        Upercheck1 = false;
        GameObject UI = GameObject.FindGameObjectWithTag("UI");
        if (AdConstants.shouldBannerShowInMatch == 1 && UI != null)
        {
           
            UI.GetComponent<AdController>().HideBannerAd();
        }
        
        // The upper bound is exclusive, so coinFlip is 0 or 1. The cage shows in about half of matches,
        // and only if a Gate object was found in Start.
        int coinFlip = Random.Range(0, 2);
        if(coinFlip == 1 && GameConstants.cageRefrence != null)
        {
            GameConstants.cageRefrence.SetActive(true);
        }

        // Outside story mode an enemy is selected and the fight menu is opened; story mode goes to
        // its opening screen.
        if (UFE.gameMode != GameMode.StoryMode)
        {
            UFEBridgeScript.instance.selectEnemy();
            UFEBridgeScript.instance.fightMenuCalled();

        }
        else
        {
            UFE.StartStoryModeOpeningScreen();
        }
            
        mainCamera.fieldOfView = 30;
        mainCamera.nearClipPlane = 0.1f;

        // Destroy takes effect at the end of the frame, so the lines after it still run even
        // though this component's root object is being removed.
        Destroy(this.transform.root.gameObject);
        Destroy(player1);
        Destroy(player2);
        Destroy(PlayerPartner);
        Destroy(EnemyPartner);
    }

    /// <summary>
    /// Depth-first search that checks the current transform first, then each child subtree in
    /// order, and returns the first transform whose name matches, or null if none does. For
    /// example, if the root has child A with child B, and a later child also named B, the B under A
    /// is found first.
    /// </summary>
    private Transform SearchHierarchyForBone(Transform current, string name)
    {
        if (current.name == name)
            return current;

        for (int i = 0; i < current.childCount; ++i)
        {
            Transform found = SearchHierarchyForBone(current.GetChild(i), name);
            if (found != null)
                return found;
        }

        return null;
    }

    /// <summary>
    /// Forwards the clip to BackgroundMusicController so button clicks play through its sound
    /// handling.
    /// </summary>
    public void ButtonSound(AudioClip ButtonSound)
    {
        BackgroundMusicController.instance.playButtonSound(ButtonSound);
    }

}
