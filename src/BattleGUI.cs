/*
 * Runs the fight screen's responses to UFE battle events. OnShow attaches one handler per event
 * and OnHide detaches the same set, so the handlers act only while the screen is shown. Move and
 * basic-move events hide and restore the battle camera, turn the stage a few degrees, empty combo
 * gauges and attach spawned props to a fighter's left hand. A Dash…Tag move starts a timed tag
 * swap: TagMove plays a cutscene, then Invoke runs the exit, jump and restart steps at one, two
 * and three seconds. The restart saves life and gauge values in GameConstants, destroys the Game
 * object and starts a new game, and OnGameBegin reads those values back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleGUI : UFEScreen
{

    /// <summary>
    /// Per-side record that OnGameBegin overwrites on each call: the character, two life values
    /// that both start at the character's lifePoints, and a won-round count reset to zero.
    /// </summary>
    [Serializable]
    public class PlayerInfo
    {
        public CharacterInfoEditor.CharacterInfo character;
        public float targetLife;
        public float totalLife;
        public int wonRounds;
    }

    // Objects Init
    public GameObject Stage;
    public GameObject PlayerPartnerB;
    public GameObject PlayerPartnerB2;
    public GameObject EnemyPartnerB;
    public GameObject EnemyPartnerB2;
    public GameObject chair;
    public GameObject fireExt;
    public GameObject baseball;
    public GameObject hammer;
    public GameObject trashbin;
    public GameObject guitar;
    public GameObject PlayerPartnerPosB;
    public GameObject EnemyPartnerPosB;
    public GameObject Player1Object;
    public GameObject Player2Object;
    public GameObject RestartPos1;
    public GameObject RestartPos2;
    public GameObject tagButtonDummy;
    public Animator PlayerPartnerAnimB;
    public Animator PlayerPartnerAnimB2;
    public Animator EnemyPartnerAnimB;
    public Animator EnemyPartnerAnimB2;
    public Transform camPos;
    public Vector3 camRotation;

    int playerTemp;
    /// <summary>
    /// Stage yaw in degrees, read again just before each group of nudges, so every rotation tween
    /// targets an offset from the angle the stage has at that moment and not from a stored starting
    /// angle.
    /// </summary>
    float stageYaw;
    /// <summary>
    /// Both records are created once with the screen and only have their fields overwritten in
    /// OnGameBegin; they are never replaced.
    /// </summary>
    protected PlayerInfo player1 = new PlayerInfo();
    protected PlayerInfo player2 = new PlayerInfo();

    /// <summary>
    /// Static handle to the screen that most recently began a game. It is assigned at the top of
    /// OnGameBegin.
    /// </summary>
    public static BattleGUI Share;

    /// <summary>
    /// Set when a move hides the battle camera. OnBasicMove clears it and shows the camera again at
    /// the next Idle, unless a tag swap is running.
    /// </summary>
    bool switchcamera;
    /// <summary>
    /// Both are written only in TagMove: distance is the gap between the tagging fighter and the
    /// waiting partner, and speed is the run-animation speed derived from it.
    /// </summary>
    float distance;
    float speed;

    // Additional Moves Reference
    public MoveInfo TagMovRef;
    /// <summary>
    /// OnMove casts these in place of a get-up move when the fighter about to get up is dead.
    /// </summary>
    public MoveInfo HitBack;
    public MoveInfo HitFront;
    public MoveInfo TurnLeft;
    public MoveInfo TurnRight;
    public MoveInfo[] TauntMove;

    // Ring
    public GameObject ring;
    public Animator ringAnimator;



    /// <summary>
    /// True from OnGameBegin until OnGameEnd.
    /// </summary>
    protected bool isRunning;

    public override void DoFixedUpdate()
    {
        base.DoFixedUpdate();
    }

    /// <summary>
    /// Every subscription here has a matching removal in OnHide. A handler added here and not
    /// removed there stays attached after the screen hides. Showing the screen twice without hiding
    /// it in between attaches each handler twice, because += on a delegate adds another entry each
    /// time.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        UFE.OnGameBegin += OnGameBegin;
        UFE.OnGameEnds += OnGameEnd;
        UFE.OnGamePaused += OnGamePaused;
        UFE.OnRoundBegins += OnRoundBegin;
        UFE.OnRoundEnds += OnRoundEnd;
        UFE.OnLifePointsChange += OnLifePointsChange;
        UFE.OnNewAlert += OnNewAlert;
        UFE.OnHit += OnHit;
        UFE.OnBlock += OnBlock;
        UFE.OnParry += OnParry;
        UFE.OnMove += OnMove;
        UFE.OnBasicMove += OnBasicMove;
        UFE.OnButton += OnButtonPress;
        UFE.OnTimer += OnTimer;
        UFE.OnTimeOver += OnTimeOver;
        UFE.OnInput += OnInput;
        UFE.OnBodyVisibilityChange += OnBodyVisibilityChange;
        UFE.OnParticleEffects += OnParticleEffects;
    }


    public void Update()
    {
    }
    public void Awake()
    {
    }
    /// <summary>
    /// Unsubscribes the same list that OnShow subscribed, and only then calls base.OnHide.
    /// </summary>
    public override void OnHide()
    {
        UFE.OnGameBegin -= OnGameBegin;
        UFE.OnGameEnds -= OnGameEnd;
        UFE.OnGamePaused -= OnGamePaused;
        UFE.OnRoundBegins -= OnRoundBegin;
        UFE.OnRoundEnds -= OnRoundEnd;
        UFE.OnLifePointsChange -= OnLifePointsChange;
        UFE.OnNewAlert -= OnNewAlert;
        UFE.OnHit -= OnHit;
        UFE.OnBlock -= OnBlock;
        UFE.OnParry -= OnParry;
        UFE.OnMove -= OnMove;
        UFE.OnBasicMove -= OnBasicMove;
        UFE.OnButton -= OnButtonPress;
        UFE.OnTimer -= OnTimer;
        UFE.OnTimeOver -= OnTimeOver;
        UFE.OnInput -= OnInput;
        UFE.OnBodyVisibilityChange -= OnBodyVisibilityChange;
        UFE.OnParticleEffects -= OnParticleEffects;

        base.OnHide();
    }

    /// <summary>
    /// Resets both PlayerInfo records, restores life values saved by a tag swap, starts the stage
    /// music, rebuilds the tag anchors and sets up the tag buttons. When a swap caused the restart,
    /// this must run after TagRestart or TagRestartOp has stored the values in GameConstants,
    /// because it reads them here.
    /// </summary>
    protected virtual void OnGameBegin(CharacterInfoEditor.CharacterInfo player1, CharacterInfoEditor.CharacterInfo player2, StageOptions stage)
    {
        Share = this;

        // The tag button is found by its scene tag only while the cached reference is null. It is
        // then hidden straight away, and the branches below show it again, either at once or after
        // a delay.
        if (GameConstants.TagButton == null)
        {
            GameConstants.TagButton = GameObject.FindGameObjectWithTag("TagBtn");
        }
        GameConstants.TagButton.SetActive(false);

        Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx ON game begin");
        
        // targetLife and totalLife come from lifePoints, not from the currentLifePoints that the
        // tag block below may overwrite.
        this.player1.character = player1;
        this.player1.targetLife = player1.lifePoints;
        this.player1.totalLife = player1.lifePoints;
        this.player1.wonRounds = 0;

        this.player2.character = player2;
        this.player2.targetLife = player2.lifePoints;
        this.player2.totalLife = player2.lifePoints;
        this.player2.wonRounds = 0;

        // After a tag swap the fighter who stayed goes on with the life he had, and a fighter
        // coming back with the life he tagged out with; a partner's first entry starts full.
        if (GameConstants.NewTagSwitch)
        {
            // Cleared first, so only the first game begin after a swap restores life values.
            GameConstants.NewTagSwitch = false;
            // TagOp is true when the last swap was player 2's, made through TagRestartOp.
            if (GameConstants.TagOp)
            {
                // Player 1 stayed in, so it gets the life that TagRestartOp saved as
                // lifePointsOp2.
                player1.currentLifePoints = GameConstants.lifePointsOp2;
                if (GameConstants.TagCounterOp > 1)
                {
                    // Example: the first enemy swap leaves TagCounterOp at 1, so nothing is
                    // restored. The second swap leaves 2, which is even, so lifePointsE1, saved by
                    // the first swap for the enemy who is now coming back, is restored. At 3,
                    // lifePointsE2 is restored.
                    player2.currentLifePoints = GameConstants.TagCounterOp % 2 == 0 ? GameConstants.lifePointsE1 : GameConstants.lifePointsE2;
                }
            }
            else
            {
                // Player 2 stayed in, so it gets the life that TagRestart saved as lifePointsOp.
                player2.currentLifePoints = GameConstants.lifePointsOp;
                if (GameConstants.TagCounter > 1)
                {
                    // Example: TagRestart at counter 0 saves lifePointsP1 and raises the counter
                    // to 1, so no restore happens. The next swap saves lifePointsP2 and raises it
                    // to 2, which is even, so lifePointsP1 comes back to the returning fighter.
                    player1.currentLifePoints = GameConstants.TagCounter % 2 == 0 ? GameConstants.lifePointsP1 : GameConstants.lifePointsP2;
                }
            }
        }

        // A null clip skips playback, so a stage without music starts silent and nothing fails.
        AudioClip stageMusic = GetStageMusic(stage);
        if (stageMusic != null)
        {
            UFE.PlayMusic(stageMusic);
        }

        this.isRunning = true;

            // Taken from HeaderMenuListener on each game start. This is the object that the yaw
            // nudges in OnMove and OnBasicMove rotate.
            Stage = HeaderMenuListener.Share.Stage;
          

        // Found by scene tag on each game start. TagMove later parents the battle camera under it.
        camPos = GameObject.FindGameObjectWithTag("CamPosTag").transform;
         

        // New, empty anchors are created on every game start; the last start's anchors go first.
        Destroy(PlayerPartnerPosB);
        Destroy(EnemyPartnerPosB);
        PlayerPartnerPosB = new GameObject("PlayerPartnerPosB");
        EnemyPartnerPosB = new GameObject("EnemyPartnerPosB");

        // When TagFull is set from an earlier start, the button comes back quickly. With TagOp
        // true it is shown at once and again when TagButtonShow2 finishes after one second.
        // Otherwise it appears only after that one-second wait. Both paths leave TagFull true, and
        // the dummy's Animator is switched off.
        if (GameConstants.TagFull)
        {
            if (GameConstants.TagOp)
            {
                GameConstants.TagButton.SetActive(true);
                StartCoroutine("TagButtonShow2");
                Debug.Log("tag op true");
            }
            else
            {
                Debug.Log("tag op false");
                StartCoroutine("TagButtonShow2");

            }
            tagButtonDummy.GetComponent<Animator>().enabled = false;
          
        }
        else
        {
            // When TagFull is not set, both coroutines start now but act only after their waits.
            // The hide runs after a zero-second wait, and the show turns the button on and sets
            // TagFull after six seconds.
            Debug.Log("tag not full");

            StartCoroutine("TagButtonHide");
            StartCoroutine("TagButtonShow");
        }
        // The inspector reference is copied into GameConstants on each game begin.
        // OnLifePointsChange checks that copy and PlayerTag casts it.
        GameConstants.TagMove = TagMovRef;


        // The dummy is hidden when tag is locked, or in MapMode on map levels below 2 when
        // getCurrentPlayer() minus 16 is below 3. Example: MapMode, level 1, getCurrentPlayer() 17
        // gives 1, so the dummy is hidden.
        if (!GameConstants.isItemUnlocked("tag") || (UFE.gameMode == GameMode.MapMode && GameConstants.MapLevelNo < 2 && (GameConstants.getCurrentPlayer() - 16 < 3)))
        {

            
                if (tagButtonDummy != null)
                {
                    tagButtonDummy.SetActive(false);
                }


            
        }

        // This condition and the one above cannot both hold: unlocked tag fails the first unless
        // the level is below 2, and this one needs a level above 1. When neither holds, for
        // example unlocked tag on level 1 outside MapMode, the dummy keeps its earlier state.
        if (GameConstants.isItemUnlocked("tag")  && GameConstants.MapLevelNo > 1)
        {
            if (tagButtonDummy != null)
            {
                
                    tagButtonDummy.SetActive(true);
                

            }
        }
    }

    /// <summary>
    /// Hands the result names to UFEBridgeScript, then picks the next screen by game mode. Five
    /// modes go to the after-battle screen. Story mode continues only when the winner is the
    /// character stored for player 1 in OnGameBegin, and otherwise shows the continue screen. Every
    /// other mode returns to the main menu.
    /// </summary>
    protected virtual void OnGameEnd(CharacterInfoEditor.CharacterInfo winner, CharacterInfoEditor.CharacterInfo loser)
    {
        this.isRunning = false;

        UFEBridgeScript.instance.Category = winner.characterDescription;
        UFEBridgeScript.instance.winnerName = winner.characterName;
        UFEBridgeScript.instance.looserName = loser.characterName;

        if (UFE.gameMode == GameMode.MapMode || UFE.gameMode == GameMode.VersusMode || UFE.gameMode == GameMode.NetworkGame || UFE.gameMode == GameMode.KnockoutMode || UFE.gameMode == GameMode.DailyChallenge)
        {
            UFE.StartVersusModeAfterBattleScreen();
        }
        else if (UFE.gameMode == GameMode.StoryMode)
        {
            if (winner == player1.character)
            {
                UFE.WonStoryModeBattle();

            }
            else
            {
                UFE.StartStoryModeContinueScreen();
            }
        }
        else
        {
            UFE.StartMainMenuScreen();
        }
    }

    /// <summary>
    /// The empty virtual handlers from here on give each subscription in OnShow a target, and a
    /// subclass can override any of them.
    /// </summary>
    protected virtual void OnGamePaused(bool isPaused)
    {
    }

    protected virtual void OnRoundBegin(int roundNumber)
    {
    }

    protected virtual void OnRoundEnd(CharacterInfoEditor.CharacterInfo winner, CharacterInfoEditor.CharacterInfo loser)
    {
    }

    /// <summary>
    /// Makes the enemy tag out on its own. Player 2's life must fall below 20 percent while a tag
    /// move is set, ControlsScript.Share1 is not blocking and has no current move, TagCounterOp is
    /// below 2, and the map level is above 1 or the mode is MultiEnimies. PlayerTag then runs half
    /// a second later.
    /// </summary>
    protected virtual void OnLifePointsChange(float newFloat, CharacterInfoEditor.CharacterInfo player)
    {

        if(GameConstants.TagMove != null && ControlsScript.Share1.currentSubState != SubStates.Blocking)
        {
            // Below 2 means the enemy side can be auto-tagged through this path at most twice,
            // counting swaps made by TagRestartOp.
            if(GameConstants.TagCounterOp < 2)
            {

            
            if(GameConstants.MapLevelNo > 1 || UFE.gameMode == GameMode.MultiEnimies)
            {
                    if (player.playerNum == 2)
                    {
                        // Example: 150 of 1000 life gives 15, which qualifies. 250 of 1000 gives
                        // 25, which does not.
                        if ((player.currentLifePoints / player.lifePoints) * 100 < 20)
                        {
                           
                                if(ControlsScript.Share1.currentMove == null )
                                {
                            // Characters whose prefab is named 15 or 16 never trigger the
                            // automatic tag.
                            if(player.characterPrefab.name != "15" && player.characterPrefab.name != "16")
                            {
                                // Each qualifying life change within the half second schedules its
                                // own call, because Invoke queues by name and does not replace a
                                // pending call.
                                Invoke("PlayerTag", 0.5f);
                            }
                                }
                            

                                

                        }
                    }
            }
            }
        }
    }

    /// <summary>
    /// Runs after the delay, so the fighter may have died in between. The isDead check keeps a dead
    /// fighter from casting the tag move.
    /// </summary>
    void PlayerTag()
    {
        if(!ControlsScript.Share.isDead)
        {
            ControlsScript.Share.CastMove(GameConstants.TagMove, true);
        }
    }
   

    protected virtual void OnNewAlert(string msg, CharacterInfoEditor.CharacterInfo player)
    {
    }

    /// <summary>
    /// Hits from moves whose names start with Comb, MMA, Run, Catch or Stab restart the ring rig's
    /// Combo_Low state. Layer -1 lets the Animator find the state by name, and normalized time 0
    /// starts it from the beginning. The ring is looked up by tag on every such hit.
    /// </summary>
    protected virtual void OnHit(HitBox strokeHitBox, MoveInfo move, CharacterInfoEditor.CharacterInfo player)
    {
        if (move.name.StartsWith("Comb") || move.name.StartsWith("MMA") || move.name.StartsWith("Run") || move.name.StartsWith("Catch") || move.name.StartsWith("Stab"))
        {
            ring = GameObject.FindGameObjectWithTag("RingRig1");
            ring.GetComponent<Animator>().Play("Combo_Low", -1, 0.0f);
        }
        
        }

    protected virtual void OnBlock(HitBox strokeHitBox, MoveInfo move, CharacterInfoEditor.CharacterInfo player)
    {
    }

    protected virtual void OnParry(HitBox strokeHitBox, MoveInfo move, CharacterInfoEditor.CharacterInfo player)
    {
    }

    /// <summary>
    /// Works through its steps in order: get-up replacement for dead fighters, cancelling an enemy
    /// tag start, hiding the camera, TagMove, and then per-player props, gauges and stage nudges.
    /// Only the tag cancel returns early, and it skips every later step.
    /// </summary>
    protected virtual void OnMove(MoveInfo move, CharacterInfoEditor.CharacterInfo player)
    {
        if (move != null)
        {
            if(player.playerNum == 1)
            {
                // A dead fighter's get-up move is overridden: GetUpFront casts HitFront and
                // GetUpBack casts HitBack on the same fighter's controls.
                if (move.name.StartsWith("GetUpFront"))
                {
                    if(ControlsScript.Share1.isDead)
                    {
                        ControlsScript.Share1.CastMove(HitFront, true);
                    }
                }
                if (move.name.StartsWith("GetUpBack"))
                {
                    if (ControlsScript.Share1.isDead)
                    {
                        ControlsScript.Share1.CastMove(HitBack, true);
                    }
                }

            }

            if (player.playerNum == 2)
            {
                if (move.name.StartsWith("GetUpFront"))
                {
                    if (ControlsScript.Share.isDead)
                    {
                        ControlsScript.Share.CastMove(HitFront, true);
                    }
                }
                if (move.name.StartsWith("GetUpBack"))
                {
                    if (ControlsScript.Share.isDead)
                    {
                        ControlsScript.Share.CastMove(HitBack, true);
                    }
                }
            }
        }

        if (move != null)
        {
            if (player.playerNum == 2)
            {
                // Player 2's tag start is killed when its life is above 80 percent, or on map
                // levels below 3 outside MultiEnimies. Example: 900 of 1000 gives 90, so the move
                // is killed. 500 of 1000 on map level 4 goes ahead.
                if (move.name.StartsWith("DashBackTag") || move.name.StartsWith("TagStart"))
                {
                    if ((player.currentLifePoints / player.lifePoints) * 100 > 80)
                    {

                        ControlsScript.Share.KillCurrentMove();
                        return;
                    }


                    else if (GameConstants.MapLevelNo < 3 && UFE.gameMode != GameMode.MultiEnimies)
                    {
                        
                            ControlsScript.Share.KillCurrentMove();
                            return;
                        
                    }
                }

            }
        }

        if (move != null)
        {
            // Combo-type, outro and DashBackTag moves hide the battle camera for either player.
            // switchcamera records that OnBasicMove has to show it again.
            if (move.name.StartsWith("Comb") || move.name.StartsWith("MMA") || move.name.StartsWith("Run") || move.name.StartsWith("Catch") || move.name.StartsWith("OutroWinAnimation") || move.name.StartsWith("Outro") || move.name.StartsWith("DashBackTag") || move.name.StartsWith("Stab"))
            {

                DefaultBattleGUI.Share.Camera.SetActive(false);
                switchcamera = true;
            }
        }

        //----------Start Tag------------

        TagMove(move, player);

        

        //----------Stage Shake-----------
        if(Stage != null)
        {
           // Sampled once here, and used by both players' dodge nudges below.
           stageYaw = Stage.transform.rotation.eulerAngles.y;
        }
        

        if (player.playerNum == 1)
        {
            if (move != null)
            {


                // For player 1, these moves also empty the combo gauge slot chosen by movenumber.
                // Values 1, 2 and 3 each map to one gauge, and any other value empties none.
                if (move.name.StartsWith("Comb") || move.name.StartsWith("MMA") || move.name.StartsWith("Run") || move.name.StartsWith("Catch") || move.name.StartsWith("OutroWinAnimation") || move.name.StartsWith("Outro") || move.name.StartsWith("DashBackTag") || move.name.StartsWith("Stab"))
                {
                    DefaultBattleGUI.Share.Camera.SetActive(false);

                    if(move.movenumber == 1)
                    {
                        ComboManager.Share.onEmptyGauge1();
                    }
                    if (move.movenumber == 2)
                    {
                        ComboManager.Share.onEmptyGauge2();
                    }
                    if (move.movenumber == 3)
                    {
                        ComboManager.Share.onEmptyGauge3();
                    }
                    switchcamera = true;
                  
                }


                // A move named Catch…ObjectN loads prop N from Resources/Patch, records Player1 as
                // the holder and calls UFE.SetCPU(2, false). The prop fields are shared by both
                // players, so the latest catch of a prop owns that field.
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object0"))
                {
                    GameConstants.PlayerInAction = "Player1";
                    chair = Instantiate(Resources.Load("Patch/Chair")) as GameObject;
                    UFE.SetCPU(2, false);

                }
                // A move named Stab…ObjectN relies on the prop that the matching Catch move stored
                // earlier. It parents that prop to the mixamorig:LeftHand bone with a fixed local
                // pose and sets CatchAndStabObject.stop to 1.
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object0"))
                {
                    Transform fighter = ControlsScript.Share1.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    chair.transform.parent = leftHand;
                    chair.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
                    chair.transform.localRotation = Quaternion.Euler(-14f, -70f, 19f);
                }
                // The fire extinguisher uses the same hand pose as the chair.
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object1"))
                {
                    GameConstants.PlayerInAction = "Player1";
                    fireExt = Instantiate(Resources.Load("Patch/fireExt")) as GameObject;
                    UFE.SetCPU(2, false);
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object1"))
                {
                    Transform fighter = ControlsScript.Share1.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    fireExt.transform.parent = leftHand;
                    fireExt.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
                    fireExt.transform.localRotation = Quaternion.Euler(-14f, -70f, 19f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object2"))
                {
                    GameConstants.PlayerInAction = "Player1";
                    baseball = Instantiate(Resources.Load("Patch/baseball")) as GameObject;
                    UFE.SetCPU(2, false);
                }
                // The baseball and the hammer share a second pose that differs from the chair's.
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object2"))
                {
                    Transform fighter = ControlsScript.Share1.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    baseball.transform.parent = leftHand;
                    baseball.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    baseball.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object3"))
                {
                    GameConstants.PlayerInAction = "Player1";
                    hammer = Instantiate(Resources.Load("Patch/hammer")) as GameObject;
                    UFE.SetCPU(2, false);
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object3"))
                {
                    Transform fighter = ControlsScript.Share1.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    hammer.transform.parent = leftHand;
                    hammer.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    hammer.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object4"))
                {
                    GameConstants.PlayerInAction = "Player1";
                    guitar = Instantiate(Resources.Load("Patch/guitar")) as GameObject;
                    UFE.SetCPU(2, false);
                }
                // The guitar keeps the second pose's position but has a rotation of its own.
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object4"))
                {
                    Transform fighter = ControlsScript.Share1.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    guitar.transform.parent = leftHand;
                    guitar.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    guitar.transform.localRotation = Quaternion.Euler(52.865f, 21.072f, 64.693f);
                }



                // Dodges turn the stage 30 degrees over 0.5 s, and the sign depends on mirror.
                // Example: stageYaw 10 with Dodge…Right and mirror -1 targets 40. With any other
                // mirror value it targets -20.
                if (move.name.StartsWith("Dodge") && move.name.EndsWith("Right"))
                {
                    if (ControlsScript.Share1.mirror == -1)
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 30, "time", 0.5F, "easetype", "linear"));
                    }
                    else
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 30, "time", 0.5F, "easetype", "linear"));
                    }
                }

                // Dodge…Left uses the opposite signs to Dodge…Right for the same mirror value.
                if (move.name.StartsWith("Dodge") && move.name.EndsWith("Left"))
                {
                    if (ControlsScript.Share1.mirror == -1)
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 30, "time", 0.5F, "easetype", "linear"));
                    }
                    else
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 30, "time", 0.5F, "easetype", "linear"));
                    }
                }

            }


        }

        else if (player.playerNum == 2)
        {

            if (move != null)
            {

                // Player 2's catches record Player2 as the holder and, unlike player 1's, leave
                // the CPU setting unchanged.
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object0"))
                {
                    GameConstants.PlayerInAction = "Player2";
                    chair = Instantiate(Resources.Load("Patch/Chair")) as GameObject;

                }
                // Player 2's stabs search ControlsScript.Share's hierarchy for the hand bone and
                // reuse player 1's poses for each prop.
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object0"))
                {
                    Transform fighter = ControlsScript.Share.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    chair.transform.parent = leftHand;
                    chair.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
                    chair.transform.localRotation = Quaternion.Euler(-14f, -70f, 19f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object1"))
                {
                    GameConstants.PlayerInAction = "Player2";
                    fireExt = Instantiate(Resources.Load("Patch/fireExt")) as GameObject;
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object1"))
                {
                    Transform fighter = ControlsScript.Share.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    fireExt.transform.parent = leftHand;
                    fireExt.transform.localPosition = new Vector3(0.05f, 0.05f, 0.135f);
                    fireExt.transform.localRotation = Quaternion.Euler(-14f, -70f, 19f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object2"))
                {
                    GameConstants.PlayerInAction = "Player2";
                    baseball = Instantiate(Resources.Load("Patch/baseball")) as GameObject;
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object2"))
                {
                    Transform fighter = ControlsScript.Share.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    baseball.transform.parent = leftHand;
                    baseball.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    baseball.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object3"))
                {
                    GameConstants.PlayerInAction = "Player2";
                    hammer = Instantiate(Resources.Load("Patch/hammer")) as GameObject;
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object3"))
                {
                    Transform fighter = ControlsScript.Share.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    hammer.transform.parent = leftHand;
                    hammer.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    hammer.transform.localRotation = Quaternion.Euler(-55.091f, -155.244f, 36.505f);
                }
                if (move.name.StartsWith("Catch") && move.name.EndsWith("Object4"))
                {
                    GameConstants.PlayerInAction = "Player2";
                    guitar = Instantiate(Resources.Load("Patch/guitar")) as GameObject;
                }
                if (move.name.StartsWith("Stab") && move.name.EndsWith("Object4"))
                {
                    Transform fighter = ControlsScript.Share.transform;
                    Transform leftHand = CatchAndStabObject.Share.SearchHierarchyForBone(fighter, "mixamorig:LeftHand");

                    CatchAndStabObject.Share.stop = 1;
                    guitar.transform.parent = leftHand;
                    guitar.transform.localPosition = new Vector3(0.05f, 0.301f, -0.083f);
                    guitar.transform.localRotation = Quaternion.Euler(52.865f, 21.072f, 64.693f);
                }

               


                // Same dodge rule as player 1, read from ControlsScript.Share's mirror.
                if (move.name.StartsWith("Dodge") && move.name.EndsWith("Right"))
                {
                    if (ControlsScript.Share.mirror == -1)
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 30, "time", 0.5F, "easetype", "linear"));
                    }
                    else
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 30, "time", 0.5F, "easetype", "linear"));
                    }
                }

                if (move.name.StartsWith("Dodge") && move.name.EndsWith("Left"))
                {
                    if (ControlsScript.Share.mirror == -1)
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 30, "time", 0.5F, "easetype", "linear"));
                    }
                    else
                    {
                        iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 30, "time", 0.5F, "easetype", "linear"));
                    }
                }


            }
        }
    }

    /// <summary>
    /// Idle ends a camera switch, and walking nudges the stage by 3 degrees over 0.6 s. A null
    /// Stage skips the nudges but not the camera restore.
    /// </summary>
    protected virtual void OnBasicMove(BasicMoveReference basicMove, CharacterInfoEditor.CharacterInfo player)
    {
        if (basicMove == BasicMoveReference.Idle)
        {
            if(switchcamera)
            {
                // While GameConstants.Tag is true, TagMove has moved the camera under camPos. Idle
                // then leaves the camera hidden and keeps switchcamera set, so a later Idle
                // restores it.
                if (!GameConstants.Tag)
                {
                    switchcamera = false;
                    DefaultBattleGUI.Share.Camera.SetActive(true);
                }
            }
        }

        if (Stage != null)
        {
            stageYaw = Stage.transform.rotation.eulerAngles.y;

        if (player.playerNum == 1)
        {
            
            // Example: stageYaw 350 with MoveForward and mirror -1 targets 353, and MoveBack
            // targets 347. Player 2 uses the same mapping with its own mirror value.
            if (basicMove == BasicMoveReference.MoveForward)
            {
                if (ControlsScript.Share1.mirror == -1)
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 3, "time", 0.6F, "easetype", "linear"));
                }
                else
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 3, "time", 0.6F, "easetype", "linear"));
                }
            }

            if (basicMove == BasicMoveReference.MoveBack)
            {
                if (ControlsScript.Share1.mirror == -1)
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 3, "time", 0.6F, "easetype", "linear"));
                }
                else
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 3, "time", 0.6F, "easetype", "linear"));
                }
            }
        }

        if (player.playerNum == 2)
        {
           
            if (basicMove == BasicMoveReference.MoveForward)
            {
                if (ControlsScript.Share.mirror == -1)
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", (stageYaw + 3), "time", 0.6F, "easetype", "linear"));
                }
                else
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", (stageYaw - 3), "time", 0.6F, "easetype", "linear"));
                }
            }

            if (basicMove == BasicMoveReference.MoveBack)
            {
                if (ControlsScript.Share.mirror == -1)
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw - 3, "time", 0.6F, "easetype", "linear"));
                }
                else
                {
                    iTween.RotateTo(Stage.transform.gameObject, iTween.Hash("y", stageYaw + 3, "time", 0.6F, "easetype", "linear"));
                }
            }
        }
        }
    }

    /// <summary>
    /// These four coroutines form a cycle over ComboManager's AttackButtons. Each one hides a
    /// button 0.2 s after a press and shows the next: 0→1, 1→2, 2→3, 3→0. Indices 0 to 3 must
    /// exist.
    /// </summary>
    IEnumerator WaitForSec1()
    {
        yield return new WaitForSeconds(0.2f);
        ComboManager.Share.AttackButtons[0].SetActive(false);
        ComboManager.Share.AttackButtons[1].SetActive(true);
    }
    IEnumerator WaitForSec2()
    {
        yield return new WaitForSeconds(0.2f);
        ComboManager.Share.AttackButtons[1].SetActive(false);
        ComboManager.Share.AttackButtons[2].SetActive(true);

    }
    IEnumerator WaitForSec3()
    {
        yield return new WaitForSeconds(0.2f);
        ComboManager.Share.AttackButtons[2].SetActive(false);
        ComboManager.Share.AttackButtons[3].SetActive(true);
    }
    IEnumerator WaitForSec4()
    {
        yield return new WaitForSeconds(0.2f);
        ComboManager.Share.AttackButtons[3].SetActive(false);
        ComboManager.Share.AttackButtons[0].SetActive(true);
    }
    /// <summary>
    /// For either player, buttons 7 to 12 and the tag button end the handler when the opposing
    /// controls run a Dodge, Tag or DashBackTag move. For player 1 the opposing controls are Share,
    /// and for player 2 they are Share1. After that, player 1's attack buttons advance the
    /// attack-button cycle.
    /// </summary>
    protected virtual void OnButtonPress(ButtonPress buttonPress, CharacterInfoEditor.CharacterInfo player)
    {
        if (player.playerNum == 1)
        {
            if (buttonPress == ButtonPress.Button7)
            {
                if(ControlsScript.Share.currentMove != null)
                {
                    if(ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button8)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button9)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button10)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button11)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button12)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.TagButton)
            {
                if (ControlsScript.Share.currentMove != null)
                {
                    if (ControlsScript.Share.currentMove.name.StartsWith("Dodge") || ControlsScript.Share.currentMove.name.StartsWith("Tag") || ControlsScript.Share.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }
         
            // The cycle runs once past the tutorial: above map level 1, once the tutorial attack
            // button has been used, on level 1 with the tutorial off, or in Knockout and
            // DailyChallenge. && binds tighter than ||, so the level-1 clause needs both of its
            // parts.
            if(GameConstants.MapLevelNo > 1 || TutorialManager.Share.attackButtonUsed || GameConstants.MapLevelNo == 1 && GameConstants.tutorialOn == false || UFE.gameMode == GameMode.KnockoutMode || UFE.gameMode == GameMode.DailyChallenge)
            {
                // Button1, Button4, Button3 and Button6 start the steps 0→1, 1→2, 2→3 and 3→0.
                // Presses that arrive out of order can leave more than one button visible or none.
                if (buttonPress == ButtonPress.Button1)
                {

                    StartCoroutine("WaitForSec1", 0);

                }
                if (buttonPress == ButtonPress.Button4)
                {

                    StartCoroutine("WaitForSec2", 0);

                }
                if (buttonPress == ButtonPress.Button3)
                {

                    StartCoroutine("WaitForSec3", 0);

                }
                if (buttonPress == ButtonPress.Button6)
                {

                    StartCoroutine("WaitForSec4", 0);

                }
            }

        }

        if (player.playerNum == 2)
        {
            if (buttonPress == ButtonPress.Button7)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button8)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button9)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button10)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button11)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.Button12)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }

            if (buttonPress == ButtonPress.TagButton)
            {
                if (ControlsScript.Share1.currentMove != null)
                {
                    if (ControlsScript.Share1.currentMove.name.StartsWith("Dodge") || ControlsScript.Share1.currentMove.name.StartsWith("Tag") || ControlsScript.Share1.currentMove.name.StartsWith("DashBackTag"))
                    {
                        return;
                    }
                }
            }
        }
    }


    protected virtual void OnBodyVisibilityChange(MoveInfo move, CharacterInfoEditor.CharacterInfo player, BodyPartVisibilityChange bodyPartVisibilityChange, HitBox hitBox)
    {
    }

    protected virtual void OnParticleEffects(MoveInfo move, CharacterInfoEditor.CharacterInfo player, MoveParticleEffect particleEffects)
    {
    }

    protected virtual void OnTimer(float time)
    {
    }

    protected virtual void OnTimeOver()
    {
    }

    protected virtual void OnInput(InputReferences[] inputReferences, int player)
    {
    }

 
    /// <summary>
    /// Starts the tag cutscene for a move whose name starts with Dash and ends with Tag or TagFar.
    /// It moves the camera, spawns a copy of the outgoing fighter to run out, brings the waiting
    /// partner in, locks input, and schedules the three later steps. Player 1 and player 2 have
    /// separate branches, and they differ in details noted below.
    /// </summary>
    protected void TagMove(MoveInfo move, CharacterInfoEditor.CharacterInfo player)
    {
        if (player.playerNum == 1)
        {
            if (move != null)
            {
                if (move.name.StartsWith("Dash"))
                {
                    if (move.name.EndsWith("Tag") || move.name.EndsWith("TagFar"))
                    {
                        // GameConstants.Tag stays true until TagRestart, which stops OnBasicMove
                        // from restoring the camera during the cutscene.
                        GameConstants.Tag = true;

                        ////---------------------- start of code for new tag ---------------
                        GameConstants.TagFull = false;

                        // The combat buttons and the tag dummy are hidden until TagRestart shows
                        // CFButtons again.
                        GameConstants.CFButtons.SetActive(false);
                        tagButtonDummy.SetActive(false);

                        // The cutscene script is disabled before the tweens so it cannot also move
                        // the camera. The camera is parented under camPos and tweens to local x
                        // -260, z 140, with rotation (0, 60, -90), over 1.5 s.
                        DefaultBattleGUI.Share.Camera.GetComponent<CutSceneCamera>().enabled = false;
                        DefaultBattleGUI.Share.Camera.transform.SetParent(camPos.transform);
                        iTween.MoveTo(DefaultBattleGUI.Share.Camera.gameObject, iTween.Hash("x", -260, "z", 140, "islocal", true, "easetype", "easeOutQuad", "time", 1.5f));
                        iTween.RotateTo(DefaultBattleGUI.Share.Camera.gameObject, iTween.Hash("x", 0, "y", 60, "z", -90, "islocal", true, "easetype", "easeInOutQuad", "time", 1.5f));


                        // The anchor has no parent, so the fighter's local position is applied to
                        // it in world space. The running copy then starts from that spot.
                        PlayerPartnerPosB.transform.localPosition = ControlsScript.Share1.transform.localPosition;
                        // Player 2's model is captured now, so that TagJumpAnim can reparent it
                        // one second later.
                        Player2Object = GameObject.Find("Player2").transform.GetChild(0).gameObject;
                        // Example: at TagCounter 0 the running copy loads getCurrentPlayer() minus
                        // 16, and TagRestart later makes getCurrentPlayer2()'s character player 1.
                        // At TagCounter 1 the two roles swap.
                        if (GameConstants.TagCounter % 2 != 0)
                        {
                            Debug.Log("TagCounter     " + GameConstants.TagCounter);
                            Debug.Log("TagCounter after mode     " + GameConstants.TagCounter % 2);
                            Debug.Log("getCurrentPlayer2     " + (GameConstants.getCurrentPlayer2() - 16));
                            PlayerPartnerB = Instantiate(Resources.Load("Players/" + (GameConstants.getCurrentPlayer2() - 16))) as GameObject; 
                        }
                        else
                        {
                            Debug.Log("getCurrentPlayer     " + (GameConstants.getCurrentPlayer() - 16));
                            Debug.Log("TagCounter     " + GameConstants.TagCounter);
                            Debug.Log("TagCounter after mode     " + GameConstants.TagCounter % 2);
                            PlayerPartnerB = Instantiate(Resources.Load("Players/" + (GameConstants.getCurrentPlayer() - 16))) as GameObject;
                        }
                            PlayerPartnerB.transform.SetParent(PlayerPartnerPosB.transform);
                        // The copy is scaled to 4.4 and the real fighter's first child is hidden,
                        // so only the copy is seen running out.
                        PlayerPartnerB.transform.localScale = new Vector3(4.4f, 4.4f, 4.4f);
                        ControlsScript.Share1.transform.GetChild(0).gameObject.SetActive(false);
                        PlayerPartnerB.transform.localPosition = new Vector3(0, 0, 0);
                        PlayerPartnerAnimB = PlayerPartnerB.GetComponent<Animator>();
                        PlayerPartnerAnimB.runtimeAnimatorController = Resources.Load("MC_Controller") as RuntimeAnimatorController;
                        distance = Vector3.Distance(ControlsScript.Share1.transform.position, DefaultBattleGUI.Share.PlayerPartner.transform.position);
                        // The run speed grows with the gap. Example: a distance of 40 gives 40 / 8
                        // / 10 = 0.5, so speed is 1.4. A distance of 0 gives 0.9. The waiting
                        // partner's animator gets the same value, so both fighters run at one
                        // pace.
                        speed = 0.9f + ((distance / 8) / 10);
                        PlayerPartnerAnimB.SetFloat("Speed", speed);
                        DefaultBattleGUI.Share.PlayerPartnerAnim.SetFloat("Speed", speed);
                        PlayerPartnerAnimB.Play("TurnAndRun");

                        // mirror -1 sets tagOpSide false. The copy runs to PlayerPartnerPos's
                        // first child over 1.5 s after a 0.5 s delay. The partner plays
                        // EnterRingFast, is parented under Player1, tweens to its local origin
                        // over 2 s, and turns to y 90 at the 2 s mark.
                        if (ControlsScript.Share1.mirror == -1)
                        {
                            GameConstants.tagOpSide = false;
                            iTween.MoveTo(PlayerPartnerB.gameObject, iTween.Hash("position", DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).transform.position, "time", 1.5f, "easetype", "easeInOutQuad", "delay", 0.5f));
                            DefaultBattleGUI.Share.PlayerPartnerB.transform.LookAt(DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).transform.position);
                            DefaultBattleGUI.Share.PlayerPartnerAnim.Play("EnterRingFast");
                            DefaultBattleGUI.Share.PlayerPartner.transform.SetParent(GameObject.Find("Player1").transform);
                            iTween.MoveTo(DefaultBattleGUI.Share.PlayerPartner.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 2f, "easetype", "easeInOutQuad", "delay", 0.5f, "islocal", true));
                            iTween.RotateTo(DefaultBattleGUI.Share.PlayerPartner.gameObject, iTween.Hash("x", 0, "y", 90, "z", 0, "time", 0.5f, "easetype", "linear", "delay", 2f, "islocal", true));
                            DefaultBattleGUI.Share.PlayerPartner.transform.LookAt(PlayerPartnerPosB.transform);
                        }
                        else
                        {
                            // The other side sets tagOpSide true and the partner's Mirror flag,
                            // uses easeOutQuad for the copy's run, and turns the partner to y -90.
                            GameConstants.tagOpSide = true;
                            DefaultBattleGUI.Share.PlayerPartnerAnim.SetBool("Mirror", true);
                            iTween.MoveTo(PlayerPartnerB.gameObject, iTween.Hash("position", DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).position, "time", 1.5f, "easetype", "easeOutQuad", "delay", 0.5f));
                            DefaultBattleGUI.Share.PlayerPartnerB.transform.LookAt(DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).position);
                            DefaultBattleGUI.Share.PlayerPartnerAnim.Play("EnterRingFast");
                            DefaultBattleGUI.Share.PlayerPartner.transform.SetParent(GameObject.Find("Player1").transform);
                            iTween.MoveTo(DefaultBattleGUI.Share.PlayerPartner.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 2f, "easetype", "easeInOutQuad", "delay", 0.5f, "islocal", true));
                            iTween.RotateTo(DefaultBattleGUI.Share.PlayerPartner.gameObject, iTween.Hash("x", 0, "y", -90, "z", 0, "time", 0.5f, "easetype", "linear", "delay", 2f, "islocal", true));
                            DefaultBattleGUI.Share.PlayerPartner.transform.LookAt(PlayerPartnerPosB.transform);
                        }
                        // Inputs stay locked and player 2's CPU stays off until TagRestart.
                        // NewTagSwitch tells the next OnGameBegin to restore life values. The
                        // RestartPos markers are placed on both fighters for TagJumpAnim to use.
                        UFE.SetCPU(2, false);
                        UFE.config.lockInputs = true;
                        GameConstants.NewTagSwitch = true;
                        RestartPos2.SetActive(true);
                        RestartPos2.transform.position = ControlsScript.Share.transform.position;
                        RestartPos1.SetActive(true);
                        RestartPos1.transform.position = ControlsScript.Share1.transform.position;
                        // Timeline: ExitRing at 1 s, TagJumpAnim at 2 s, TagRestart at 3 s. Each
                        // step uses objects an earlier step made, so the delays must keep this
                        // order.
                        Invoke("ExitRing", 1f);
                        Invoke("TagJumpAnim", 2f);

                        Invoke("TagRestart", 3f);

                        ////---------------------- end of code for new tag ---------------
                    }
                }
            }
        }
        else if (player.playerNum == 2)
        {
            // Player 2's branch mirrors player 1's. It picks the running copy from
            // UFEBridgeScript's enemy indexes by TagCounterOp, tests mirror == 1 instead of -1,
            // also locks movements, and schedules ExitRingOp, TagJumpAnim2 and TagRestartOp.
            if (move != null)
            {
                if (move.name.StartsWith("Dash"))
                {
                    if (move.name.EndsWith("Tag") || move.name.EndsWith("TagFar"))
                    {
                        GameConstants.Tag = true;
                        GameConstants.CFButtons.SetActive(false);
                        tagButtonDummy.SetActive(false);

                        DefaultBattleGUI.Share.Camera.GetComponent<CutSceneCamera>().enabled = false;
                        DefaultBattleGUI.Share.Camera.transform.SetParent(camPos.transform);
                        iTween.MoveTo(DefaultBattleGUI.Share.Camera.gameObject, iTween.Hash("x", -260, "z", 140, "islocal", true, "easetype", "easeOutQuad", "time", 1.5f));
                        iTween.RotateTo(DefaultBattleGUI.Share.Camera.gameObject, iTween.Hash("x", 0, "y", 60, "z", -90, "islocal", true, "easetype", "easeInOutQuad", "time", 1.5f));


                        EnemyPartnerPosB.transform.localPosition = ControlsScript.Share.transform.localPosition;
                        Player1Object = GameObject.Find("Player1").transform.GetChild(0).gameObject;
                        // Example: an odd TagCounterOp such as 1 loads Players/ plus enemy2Index,
                        // and 0 or 2 loads enemyIndex. TagRestartOp makes the opposite choice for
                        // the incoming character.
                        if (GameConstants.TagCounterOp % 2 != 0)
                        {
                            Debug.Log("TagCounterOp     " + GameConstants.TagCounterOp);
                            Debug.Log("TagCounterOp after mode     " + GameConstants.TagCounterOp % 2);
                            Debug.Log("enemy2index     " + UFEBridgeScript.instance.enemy2Index);
                            EnemyPartnerB = Instantiate(Resources.Load("Players/" + UFEBridgeScript.instance.enemy2Index)) as GameObject;
                        }
                        else
                        {
                            Debug.Log("enemyindex     " + UFEBridgeScript.instance.enemyIndex);
                            Debug.Log("TagCounterOp     " + GameConstants.TagCounterOp);
                            Debug.Log("TagCounterOp after mode     " + GameConstants.TagCounterOp % 2);
                            EnemyPartnerB = Instantiate(Resources.Load("Players/" + UFEBridgeScript.instance.enemyIndex)) as GameObject;
                        }
                        EnemyPartnerB.transform.SetParent(EnemyPartnerPosB.transform);
                        EnemyPartnerB.transform.localScale = new Vector3(4.4f, 4.4f, 4.4f);
                        ControlsScript.Share.transform.GetChild(0).gameObject.SetActive(false);
                        EnemyPartnerB.transform.localPosition = new Vector3(0, 0, 0);
                        EnemyPartnerAnimB = EnemyPartnerB.GetComponent<Animator>();
                        EnemyPartnerAnimB.runtimeAnimatorController = Resources.Load("MC_Controller") as RuntimeAnimatorController;
                        distance = Vector3.Distance(ControlsScript.Share.transform.position, DefaultBattleGUI.Share.EnemyPartner.transform.position);
                        speed = 0.9f + ((distance / 8) / 10);
                        EnemyPartnerAnimB.SetFloat("Speed", speed);
                        DefaultBattleGUI.Share.EnemyPartnerAnim.SetFloat("Speed", speed);
                        EnemyPartnerAnimB.Play("TurnAndRun");

                        if (ControlsScript.Share.mirror == 1)
                        {
                            GameConstants.tagOpSide = false;
                            DefaultBattleGUI.Share.EnemyPartnerAnim.SetBool("Mirror", true);
                            iTween.MoveTo(EnemyPartnerB.gameObject, iTween.Hash("position", DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).position, "time", 1.5f, "easetype", "easeInOutQuad", "delay", 0.5f));
                            DefaultBattleGUI.Share.EnemyPartnerB.transform.LookAt(DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).position);
                            DefaultBattleGUI.Share.EnemyPartnerAnim.Play("EnterRingFast");
                            DefaultBattleGUI.Share.EnemyPartner.transform.SetParent(GameObject.Find("Player2").transform);
                            iTween.MoveTo(DefaultBattleGUI.Share.EnemyPartner.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 2f, "easetype", "easeInOutQuad", "delay", 0.5f, "islocal", true));
                            iTween.RotateTo(DefaultBattleGUI.Share.EnemyPartner.gameObject, iTween.Hash("x", 0, "y", -90, "z", 0, "time", 0.5f, "easetype", "linear", "delay", 2f, "islocal", true));
                            DefaultBattleGUI.Share.EnemyPartner.transform.LookAt(EnemyPartnerPosB.transform);
                        }
                        else
                        {
                            GameConstants.tagOpSide = true;
                            iTween.MoveTo(EnemyPartnerB.gameObject, iTween.Hash("position", DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).transform.position, "time", 1.5f, "easetype", "easeInOutQuad", "delay", 0.5f));
                            DefaultBattleGUI.Share.EnemyPartnerB.transform.LookAt(DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).position);
                            DefaultBattleGUI.Share.EnemyPartnerAnim.Play("EnterRingFast");
                            DefaultBattleGUI.Share.EnemyPartner.transform.SetParent(GameObject.Find("Player2").transform);
                            iTween.MoveTo(DefaultBattleGUI.Share.EnemyPartner.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 2f, "easetype", "easeInOutQuad", "delay", 0.5f, "islocal", true));
                            iTween.RotateTo(DefaultBattleGUI.Share.EnemyPartner.gameObject, iTween.Hash("x", 0, "y", 90, "z", 0, "time", 0.5f, "easetype", "linear", "delay", 2f, "islocal", true));
                            DefaultBattleGUI.Share.EnemyPartner.transform.LookAt(EnemyPartnerPosB.transform);
                        }
                        UFE.SetCPU(2, false);
                        // Movements are locked here as well as inputs. TagRestartOp releases both.
                        UFE.config.lockMovements = true;
                        UFE.config.lockInputs = true;
                        GameConstants.NewTagSwitch = true;
                        RestartPos1.SetActive(true);
                        RestartPos1.transform.position = ControlsScript.Share1.transform.position;
                        RestartPos2.SetActive(true);

                        RestartPos2.transform.position = ControlsScript.Share.transform.position;
                        Invoke("ExitRingOp", 1f);
                        Invoke("TagJumpAnim2", 2f);

                        Invoke("TagRestartOp", 3f);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Second tag step, run at 2 s. It hides player 1's first child, moves player 2's captured
    /// model under RestartPos2, and swaps the running copy for a smaller model standing idle on the
    /// apron. The incoming partner is parented under RestartPos1 and told to stop running.
    /// </summary>
    public void TagJumpAnim()
    {
        GameObject.Find("Player1").transform.GetChild(0).gameObject.SetActive(false);

        Player2Object.transform.SetParent(RestartPos2.transform);
        // Removes the apron model left by the previous swap before a new one is made.
        Destroy(PlayerPartnerB2);
        // Even TagCounter loads getCurrentPlayer()'s prefab and odd loads getCurrentPlayer2()'s,
        // the same choice TagMove made for the running copy. The fighter who left the ring is the
        // one shown on the apron.
        if (GameConstants.TagCounter % 2 == 0)
        {
            PlayerPartnerB2 = Instantiate(Resources.Load("Players/" + (GameConstants.getCurrentPlayer() - 16)), DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).transform) as GameObject;
        }
        else
        {
            PlayerPartnerB2 = Instantiate(Resources.Load("Players/" + (GameConstants.getCurrentPlayer2() - 16)), DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).transform) as GameObject;
        }
        PlayerPartnerB2.transform.SetParent(DefaultBattleGUI.Share.PlayerPartnerPos.transform.GetChild(0).transform);
        // The apron model is scaled to 1.5 and faces y 90 under PlayerPartnerPos's first child.
        // The running copy was 4.4 under a different parent.
        PlayerPartnerB2.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        PlayerPartnerB2.transform.localPosition = new Vector3(0, 0, 0);
        PlayerPartnerB2.transform.localRotation = Quaternion.Euler(0, 90, 0);
        PlayerPartnerAnimB2 = PlayerPartnerB2.GetComponent<Animator>();
        PlayerPartnerAnimB2.runtimeAnimatorController = Resources.Load("MC_Controller") as RuntimeAnimatorController;
        PlayerPartnerAnimB2.Play("RingIdle");
        DefaultBattleGUI.Share.PlayerPartner.transform.SetParent(RestartPos1.transform);
        DefaultBattleGUI.Share.PlayerPartnerAnim.SetTrigger("RunStop");

        // The running copy is destroyed only after the apron model has replaced it.
        Destroy(PlayerPartnerB);
    }

    /// <summary>
    /// Player 2's version of TagJumpAnim. It chooses the apron model by TagCounterOp parity from
    /// UFEBridgeScript's enemy indexes and moves player 1's captured model under RestartPos1.
    /// </summary>
    public void TagJumpAnim2()
    {
        GameObject.Find("Player2").transform.GetChild(0).gameObject.SetActive(false);

        Player1Object.transform.SetParent(RestartPos1.transform);
        Destroy(EnemyPartnerB2);
        if (GameConstants.TagCounterOp % 2 == 0)
        {
            EnemyPartnerB2 = Instantiate(Resources.Load("Players/" + UFEBridgeScript.instance.enemyIndex), DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).transform) as GameObject;
        }
        else
        {
            EnemyPartnerB2 = Instantiate(Resources.Load("Players/" + UFEBridgeScript.instance.enemy2Index), DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).transform) as GameObject;
        }
        EnemyPartnerB2.transform.SetParent(DefaultBattleGUI.Share.EnemyPartnerPos.transform.GetChild(0).transform);
        EnemyPartnerB2.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        EnemyPartnerB2.transform.localPosition = new Vector3(0, 0, 0);
        EnemyPartnerB2.transform.localRotation = Quaternion.Euler(0, 90, 0);
        EnemyPartnerAnimB2 = EnemyPartnerB2.GetComponent<Animator>();
        EnemyPartnerAnimB2.runtimeAnimatorController = Resources.Load("MC_Controller") as RuntimeAnimatorController;
        EnemyPartnerAnimB2.Play("RingIdle");
        DefaultBattleGUI.Share.EnemyPartner.transform.SetParent(RestartPos2.transform);
        DefaultBattleGUI.Share.EnemyPartnerAnim.SetTrigger("RunStop");

        Destroy(EnemyPartnerB);
    }


    /// <summary>
    /// Final tag step, run at 3 s. It unlocks input, turns player 2's CPU back on, clears Tag,
    /// makes the other partner player 1, saves life and gauge values, counts the swap, destroys the
    /// Game object and starts a new game after 0.1 s.
    /// </summary>
    public void TagRestart()
    {
        UFE.SetCPU(2, true);
        UFE.config.lockInputs = false;
        GameConstants.CFButtons.SetActive(true);
        GameConstants.Tag = false;
        // Example: at TagCounter 0, getCurrentPlayer2()'s character becomes player 1 with
        // getHealthPartner's life, and the outgoing fighter's current life is kept as
        // lifePointsP1. At 1, getCurrentPlayer()'s character returns and lifePointsP2 is kept.
        if (GameConstants.TagCounter % 2 == 0)
        {
            UFE.SetPlayer1(UFE.config.characters[GameConstants.getCurrentPlayer2()]);
            UFE.config.player1Character.lifePoints = GameConstants.getHealthPartner(GameConstants.getCurrentPlayer2());
            GameConstants.lifePointsP1 = ControlsScript.Share1.myInfo.currentLifePoints;
        }
        else
        {
            UFE.SetPlayer1(UFE.config.characters[GameConstants.getCurrentPlayer()]);
            UFE.config.player1Character.lifePoints = GameConstants.getHealth(GameConstants.getCurrentPlayer());
            GameConstants.lifePointsP2 = ControlsScript.Share1.myInfo.currentLifePoints;
        }


        // The opponent's life and player 2's gauge are captured before the restart, and
        // OnGameBegin gives the life back through lifePointsOp.
        GameConstants.lifePointsOp = ControlsScript.Share.myInfo.currentLifePoints;
        GameConstants.GaugePoints = ControlsScript.Share.myInfo.currentGaugePoints;
        // The counter's parity picks the partner for the next swap. TagOp false tells OnGameBegin
        // that player 1 made this swap.
        GameConstants.TagCounter = GameConstants.TagCounter + 1;
        GameConstants.TagOp = false;
        Destroy(GameObject.Find("Game"));
        UFE.StartGame(0.1f);
    }

    /// <summary>
    /// Enemy version of TagRestart. It also releases movements, chooses player 2 by TagCounterOp
    /// parity, keeps the outgoing enemy's life in lifePointsE1 or lifePointsE2, and saves player
    /// 1's life as lifePointsOp2 and player 1's gauge.
    /// </summary>
    public void TagRestartOp()
    {
        UFE.SetCPU(2, true);
        UFE.config.lockMovements = false;
        UFE.config.lockInputs = false;
        GameConstants.CFButtons.SetActive(true);
        GameConstants.Tag = false;
        if (GameConstants.TagCounterOp % 2 == 0)
        {
            UFE.SetPlayer2(UFE.config.characters[UFEBridgeScript.instance.enemy2Index]);
            GameConstants.lifePointsE1 = ControlsScript.Share.myInfo.currentLifePoints;
        }
        else
        {
            UFE.SetPlayer2(UFE.config.characters[UFEBridgeScript.instance.enemyIndex]);
            GameConstants.lifePointsE2 = ControlsScript.Share.myInfo.currentLifePoints;
        }


        GameConstants.lifePointsOp2 = ControlsScript.Share1.myInfo.currentLifePoints;
        GameConstants.GaugePoints = ControlsScript.Share1.myInfo.currentGaugePoints;
        GameConstants.TagCounterOp = GameConstants.TagCounterOp + 1;
        GameConstants.TagOp = true;
        Destroy(GameObject.Find("Game"));
        // SliderCheck is set only when ComboManager's gauge is at least 1, just before the new
        // game starts.
        if(ComboManager.Share.CurrentGauge >= 1)
        {
            ComboManager.Share.SliderCheck = true;
        }
        UFE.StartGame(0.1f);
    }

    /// <summary>
    /// Removes every object that the tag sequence spawns or reparents: the running copies, apron
    /// models, both partners, the first child of camPos (TagMove parents the camera there), the
    /// captured fighter models and the anchors. The RestartPos markers are only deactivated, so
    /// later swaps can reuse them.
    /// </summary>
    public void DestroyAll()
    {

        Destroy(PlayerPartnerB);
        Destroy(PlayerPartnerB2);
        Destroy(EnemyPartnerB);
        Destroy(EnemyPartnerB2);

        Destroy(DefaultBattleGUI.Share.PlayerPartner);
        Destroy(DefaultBattleGUI.Share.EnemyPartner);

        if (camPos.transform.childCount > 0)
        {
            Destroy(camPos.transform.GetChild(0).gameObject);
        }

        if (Player1Object != null)
        {
            Destroy(Player1Object);
        }

        if (Player2Object != null)
        {
            Destroy(Player2Object);
        }
        if (RestartPos1 != null)
        {
            RestartPos1.SetActive(false);
        }

        if (RestartPos2 != null)
        {
            RestartPos2.SetActive(false);
        }
        Destroy(PlayerPartnerPosB);
        Destroy(EnemyPartnerPosB);
    }

    /// <summary>
    /// At 1 s, sets the running copy's Mirror flag and fires Exit. It needs PlayerPartnerAnimB from
    /// TagMove and must run before TagJumpAnim destroys that copy at 2 s.
    /// </summary>
    void ExitRing()
    {
        PlayerPartnerAnimB.SetBool("Mirror", true);
        PlayerPartnerAnimB.SetTrigger("Exit");
    }

    /// <summary>
    /// Enemy counterpart of ExitRing, acting on EnemyPartnerAnimB before TagJumpAnim2 destroys its
    /// object.
    /// </summary>
    void ExitRingOp()
    {
        EnemyPartnerAnimB.SetBool("Mirror", true);
        EnemyPartnerAnimB.SetTrigger("Exit");
    }


    /// <summary>
    /// Shows the tag button after six seconds and sets TagFull. OnGameBegin checks TagFull on the
    /// next start and uses the one-second path instead.
    /// </summary>
    IEnumerator TagButtonShow()
    {
        yield return new WaitForSeconds(6f);
        GameConstants.TagButton.SetActive(true);
        GameConstants.TagFull = true;
    }

    /// <summary>
    /// One-second version of TagButtonShow, used when TagFull was already set at game begin.
    /// </summary>
    IEnumerator TagButtonShow2()
    {
        yield return new WaitForSeconds(1f);
        GameConstants.TagButton.SetActive(true);
        GameConstants.TagFull = true;
    }

    /// <summary>
    /// Hides the button and clears TagFull after a zero-second wait, which still runs after the
    /// calling code rather than inside the StartCoroutine call.
    /// </summary>
    IEnumerator TagButtonHide()
    {
        yield return new WaitForSeconds(0f);
        GameConstants.TagButton.SetActive(false);
        GameConstants.TagFull = false;
    }

    /// <summary>
    /// With Referenced storage the clip is taken from the stage itself. Otherwise it is loaded from
    /// Resources by the stage's path, which returns null when nothing is there, and OnGameBegin
    /// then plays no music.
    /// </summary>
    protected virtual AudioClip GetStageMusic(StageOptions stage)
    {
        if (UFE.config.stageMusicStorage == StorageMode.Referenced)
        {
            return stage.music;
        }

        return Resources.Load<AudioClip>(stage.musicResourcePath);
    }
}
