/*
 * Keeps one persistent menu controller that owns a spawned UFE bridge object and routes menu
 * actions to it. Awake makes the first instance the singleton, records the main camera's start
 * position, spawns the bridge and opens the main menu. Each menu method sets the static state,
 * makes sure the bridge exists (the mode screens destroy and respawn it first) and then either
 * loads a menu prefab from Resources or calls the bridge's character or stage selection screen.
 * Enemy browsing moves enemyIndex around a ring, and InstantiateEnemy rebuilds the preview models
 * from it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UFEBridgeScript : MonoBehaviour {

	/// <summary>
	/// The same enemyIndex value is used as an index into both the bridge's selectableCharacters
	/// and UFE.config.characters.
	/// </summary>
	[HideInInspector]
	public	int 	enemyIndex;
	[HideInInspector]
	public	int 	enemy2Index;
	[HideInInspector]
	public	string	enemyName;
	[HideInInspector]
	public	string	enemyCountry;
    [HideInInspector]
    public string Category;

    /// <summary>
    /// Set by InstantiateEnemy from the bridge's selectable list; only its name is read.
    /// </summary>
    CharacterInfoEditor.CharacterInfo character;
	
	/// <summary>
	/// Main camera position captured in Awake; mainMenuCalled puts the main camera back there, and
	/// setCamera moves this object there.
	/// </summary>
	private	Vector3	initCam;
    [HideInInspector]
    public string winnerName;
    [HideInInspector]
    public string looserName;
	
	
	/// <summary>
	/// The spawned bridge; the mode screens destroy and respawn it, while the other methods spawn
	/// it only when it is missing.
	/// </summary>
	private GameObject UFEBridge;
	
	public	GameObject	enemyPrefab;
	public	GameObject	enemyPrefab2;

	public	GameObject	HeaderMenu;
	
	public	float		player1TotalLifePoints;
	public	float		player2TotalLifePoints;

	public	float		player1LifePoints;
	public	float		player2LifePoints;
	
	public	int		player1WonRounds;
	public	int		player2WonRounds;
	
	public 	enum	MenuState {MAIN_MENU, VERSUS_MENU, STAGE_MENU, FIGHT_MENU, MAP_MENU, NONE};
	/// <summary>
	/// Static, so it is shared through the class and outlives scene loads; each Awake resets it to
	/// MAIN_MENU.
	/// </summary>
	public static	MenuState	state	=	MenuState.MAIN_MENU;
	
	
	private static UFEBridgeScript bInstance;
	
	public static UFEBridgeScript instance {
		get {
			return bInstance;
		}
	}
	
	public void Awake () {
		state 			= 	MenuState.MAIN_MENU;
		initCam 		=	Camera.main.transform.position;
		// Later copies are destroyed, but Unity removes them only at the end of the frame, so the
		// rest of Awake still runs on them.
		if (bInstance == null) {
			bInstance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (this.gameObject);
		}
		
		// A copy from a reloaded boot scene hands the bridge to the instance it stays under.
		instance.InstantiateUFEBridge();

        // A stored temporary name or FirstPlay of 2 sends the player through mainMenuCalled;
        // otherwise the main menu is shown directly and the first-run flags are set to 1 and
        // saved.
        if (GameConstants.getTempPlayerName() != string.Empty || PlayerPrefs.GetInt("FirstPlay") == 2)
        {
            PlayerPrefs.SetInt("RateUs", 1);
            instance.mainMenuCalled();
        }
        else {
            Instantiate(Resources.Load("Menus/MainMenu"));
            PlayerPrefs.SetInt("RateUs", 0);
            PlayerPrefs.SetInt("FirstPlay", 1);
            PlayerPrefs.SetInt("KickOutPlay", 1);
            PlayerPrefs.Save();
        }
	}
	
	

	void Start () {
		enemyIndex = 0;
	}
	
	
	/// <summary>
	/// Places this object at (0, 8, -32) tilted 7 degrees and sets a 16 degree field of view;
	/// setCamera then moves it to initCam one second later.
	/// </summary>
	public	void	setCameraToInitialPosition(){
        transform.position	=	new Vector3(0f, 8f, -32f);
        transform.rotation	=	Quaternion.Euler(7f, 0f, 0f);
        Camera.main.GetComponent<Camera>().fieldOfView = 16f;
		
		StartCoroutine (setCamera ());

	}

    IEnumerator setCamera() {
        yield return new WaitForSeconds(1f);
        transform.rotation = Quaternion.Euler(7f, 0f, 0f);
        Camera.main.GetComponent<Camera>().fieldOfView = 16f;
        // Lerp with t = 1 returns initCam exactly, so this is a jump rather than a glide.
        transform.position = Vector3.Lerp(transform.position, initCam, 1f);
    }
	
	void Update(){

	}
	
	private	void		InstantiateUFEBridge(){
		UFEBridge 		= 	Instantiate(Resources.Load("Prefabs/UFE Bridge")) as GameObject; 
	}
	
	public	void	mainMenuCalled(){
		state				=	MenuState.MAIN_MENU;
		// The bridge is rebuilt fresh in both branches before the main menu prefab loads.
		Camera.main.transform.position	=	initCam;
		if (UFEBridge != null) {
			Destroy(UFEBridge);
			InstantiateUFEBridge();
		}
		else
			InstantiateUFEBridge();
        Instantiate(Resources.Load("Menus/MainMenu"));
	}
	
	public	void	versusMenuCalled(){
		state				=	MenuState.VERSUS_MENU;
        UFE.StartPlayerVersusCpu();
    }
	
	public void GoToKnockoutModeScreen () {
		if (UFEBridge != null) {
			Destroy(UFEBridge);
			InstantiateUFEBridge();
		}
		else
			InstantiateUFEBridge();
		
		// Player 1 is human and player 2 is CPU; the knockout match number then becomes the enemy
		// index.
		UFE.SetCPU(1, false);
		UFE.SetCPU(2, true);
		UFE.gameMode = GameMode.KnockoutMode;
		GameConstants.modeId = 4;
		
		enemyIndex	=	UFEGameConstants.getKnockoutMatchNumber();
        Instantiate(Resources.Load("Menus/SuddenDeathTournament"));
	}
	
	public void GoToMapModeScreen () {
		if (UFEBridge != null) {
			Destroy(UFEBridge);
			InstantiateUFEBridge();
		}
		else
			InstantiateUFEBridge();
		
		UFE.SetCPU(1, false);
		UFE.SetCPU(2, true);
		UFE.gameMode = GameMode.MapMode;
		GameConstants.modeId = 1;
		
		// Both branches load the same LevelsMenu prefab.
		if (BackgroundMusicController.instance.MapMenus != null) {
            Instantiate(Resources.Load("Menus/LevelsMenu"));
        } else {
            Instantiate(Resources.Load("Menus/LevelsMenu"));
		}
	}
	
	public	void	fightMenuCalled(){
		state				=	MenuState.FIGHT_MENU;
        if (UFEBridge != null)
        {

        }
		else
			InstantiateUFEBridge();
        // UFEBridge is non-null here in both branches, so stage selection runs on the existing
        // bridge or on a freshly spawned one.
        UFEBridge.GetComponent<StageSelectionScreen>().TrySelectStage();
	}
	
	public	void	knockOutMenuCalled(){
		if (UFEBridge != null) {
		}
		else
			InstantiateUFEBridge();
		
		Instantiate(Resources.Load("SubMenus/KnockoutDialog"));
	}
	
	public	void	enemyChangeIndexUp(){
			// Cycles through five slots, 0 to 4: from 4 it wraps to 0, and enemyChangeIndexDown
			// wraps from 0 to 4.
			if (enemyIndex < 4) {
				enemyIndex ++;
			}
			else
				enemyIndex = 0;
			if (UFEBridge != null) {
			}
			else
				InstantiateUFEBridge();
			// The bridge must exist first, because InstantiateEnemy reads its
			// CharacterSelectionScreen.
			InstantiateEnemy ();
		
	}
	
	public	void	enemyChangeIndexDown(){
			if(enemyIndex > 0){
				enemyIndex --;
			}
			else
				enemyIndex = 4;
			if (UFEBridge != null) {
			}
			else
				InstantiateUFEBridge();		
			InstantiateEnemy ();

	}
	
	public	void	InstantiateEnemy(){
		// If the enemy shares a prefab with player 1, enemyIndex becomes 15; the checks below give
		// the same swap for enemyIndex against player 2 and for enemy2Index (to 16) against either
		// player.
		if (UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [enemyIndex].characterPrefab == UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [GameConstants.getCurrentPlayer ()].characterPrefab) {
			enemyIndex = 15;
			if (enemyIndex == 0) {
				enemyIndex = 5;
				
			}
		}
		
		if (UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [enemy2Index].characterPrefab == UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [GameConstants.getCurrentPlayer2 ()].characterPrefab) {
			Debug.Log("///////////////////////shan1 " + enemyIndex );
			enemy2Index = 16;
			if (enemy2Index == 0) {
				enemy2Index = 5;
			}
		}
		
		if (UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [enemyIndex].characterPrefab == UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [GameConstants.getCurrentPlayer2 ()].characterPrefab) {
			Debug.Log("///////////////////////shan1 " + enemyIndex );
			enemyIndex = 15;
			if (enemyIndex == 0){
				enemyIndex = 5;
			}
		}
		
		if (UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [enemy2Index].characterPrefab == UFEBridge.GetComponent<CharacterSelectionScreen> ().selectableCharacters [GameConstants.getCurrentPlayer ()].characterPrefab) {
			Debug.Log("///////////////////////shan1 " + enemyIndex );
			enemy2Index = 16;
			if (enemy2Index == 0) {
				enemy2Index = 5;
			}
		}
		
		this.character			=	UFEBridge.GetComponent<CharacterSelectionScreen>().selectableCharacters[enemyIndex];
		enemyName				=	this.character.characterName;
		// Old preview models are destroyed before new ones spawn, so browsing leaves only one pair
		// in the scene.
		Destroy(enemyPrefab);
		Destroy (enemyPrefab2);
		CharacterInfoEditor.CharacterInfo	character	=	UFE.config.characters[enemyIndex];
		enemyPrefab	=	Instantiate(character.characterPrefab) as GameObject;
		// Falls back to the first move set's idle clip when no selection animation is set.
		AnimationClip	animation		=	character.selectionAnimation != null ? character.selectionAnimation : character.moves[0].basicMoves.idle.clip1;
		// Legacy rigs only get a looping Idle clip; only the other branch places the model and
		// spawns the partner.
		if(character.animationType == CharacterInfoEditor.AnimationType.Legacy){
			Animation anim = enemyPrefab.GetComponent<Animation>();
			if(anim == null){
				anim = enemyPrefab.AddComponent<Animation>();
			}
			anim.AddClip(animation, "Idle");
			anim.wrapMode = WrapMode.Loop;
			anim.Play("Idle");
		}
		else{
			Animator animator = enemyPrefab.GetComponent<Animator>();
			if(animator == null){
				animator = enemyPrefab.AddComponent<Animator>();
			}
			// The override controller puts the clip into the State2 slot of the MC_Controller
			// asset, so the model needs no controller of its own.
			AnimatorOverrideController	controller	=	new AnimatorOverrideController();
			controller.runtimeAnimatorController	=	Resources.Load<RuntimeAnimatorController>("MC_Controller");
			controller["State2"]	=	animation;
			animator.avatar							=	character.avatar;
			animator.applyRootMotion				=	character.applyRootMotion;
			animator.runtimeAnimatorController		=	controller;
			animator.Play("State2");
			
			enemyPrefab.tag					=	"Player2";
			enemyPrefab.transform.localPosition	=	new Vector3(0.63f, 0.32f, -11f);
			enemyPrefab.transform.localRotation	=	Quaternion.Euler(0f, 180f, 0f);
			enemyPrefab.transform.localScale	=	new Vector3(1.1f, 1.1f, 1.1f);
			GameConstants.EnemyPartnerIndex	=	enemy2Index;
			Debug.Log(enemy2Index);
			// The partner prefab is loaded by number from Resources/Players, so enemy2Index must
			// match a prefab name there.
			enemyPrefab2			=	Instantiate(Resources.Load("Players/"+enemy2Index)) as GameObject; 
			enemyPrefab2.tag = "EnemyPartner";
			enemyPrefab2.transform.localPosition	=	new Vector3(0.3f, 0.53f, 0.65f);
			enemyPrefab2.transform.localRotation	=	Quaternion.Euler(0f, 180f, 0f);
			enemyPrefab2.transform.localScale		=	new Vector3(1f, 1f, 1f);
			
			Animator animatorPartner		=	enemyPrefab2.GetComponent<Animator>();
			animatorPartner.runtimeAnimatorController	=	Resources.Load("Players/Karatte") as RuntimeAnimatorController;
			animatorPartner.SetFloat("Blend",2);
			animatorPartner.Play("VersusPartner");
			
			// Without the tag item the partner is scaled to zero, which hides it but keeps it in
			// the scene.
			if(!GameConstants.isItemUnlocked("tag"))
				enemyPrefab2.transform.localScale	=	new Vector3(0f, 0f, 0f);
			
		}
    }
    
    
    public	void	selectEnemy(){
		if (UFEBridge != null) {
		}
		else
			InstantiateUFEBridge();
        UFEBridge.GetComponent<CharacterSelectionScreen>().TrySelectCharacter(enemyIndex);
        // The bridge is deactivated right after the selection call.
        disableUFEBridge();
	}
	
    public	void	selectMyPlayer(){
		if (UFEBridge != null) {
		}
		else
			InstantiateUFEBridge();
		
		Debug.Log(".................GameConstants.getCurrentPlayer()  "+GameConstants.getCurrentPlayer());
		UFEBridge.GetComponent<CharacterSelectionScreen>().TrySelectCharacter(GameConstants.getCurrentPlayer());
		// The selection runs against the current list before that list is replaced with the
		// versus-mode list.
		UFEBridge.GetComponent<CharacterSelectionScreen>().selectableCharacters = UFE.GetVersusModeSelectableCharacters();
	}
	
	public	void	selectMyPlayer2(){
		if (UFEBridge != null) {
		}
		else
			InstantiateUFEBridge();
		
		Debug.Log(".................GameConstants.getCurrentPlayer()  "+GameConstants.getCurrentPlayer2());
		UFEBridge.GetComponent<CharacterSelectionScreen>().TrySelectCharacter(GameConstants.getCurrentPlayer2());		
		UFEBridge.GetComponent<CharacterSelectionScreen>().selectableCharacters = UFE.GetVersusModeSelectableCharacters();
	}

    public	void	enableUFEBridge(){
        UFEBridge.SetActive(true);
    }
    
    public	void	disableUFEBridge(){
        UFEBridge.SetActive(false);
    }

    /// <summary>
    /// Each button calls the same methods the menu prefabs use; the Versus Menu button starts the
    /// match without setting state.
    /// </summary>
    public	void	OnGUIss (){

		if (GUILayout.Button("Main Menu")) {
			mainMenuCalled();
		}
		if (GUILayout.Button("Versus Menu")) {
			UFE.StartPlayerVersusCpu();
		}
		
		if (GUILayout.Button("<")) {
			enemyChangeIndexDown();
		}
		if (GUILayout.Button(">")) {
			enemyChangeIndexUp();
		}
		
		if (GUILayout.Button("Fight")) {
			selectEnemy();
		}
	}
}
