/*
 * Plays the short intro between matches. It records a won match, then after 0.3 seconds spawns the
 * two enemy fighters at their anchors, gives both the same animator and plays their entry, and
 * schedules the next step. Depending on the win count, that step either starts play directly or
 * pauses the game behind an ad with a resume button.
 */
using UnityEngine;
using System.Collections;

public class MiniWarmUpMenuListener : MonoBehaviour {

   
    public GameObject Player;
	public GameObject PlayerPosition;
	public GameObject ParticlePosition;
    public GameObject ResumeButton;

	public GameObject Partner;
	public GameObject PartnerPosition ;

	public  GameObject ParticleEffect ;
    public static MiniWarmUpMenuListener Share;


	private Camera mainCamera;

	// Use this for initialization

	void Awake()
	{
	}

	void Start () 
	{
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            GameConstants.CFButtons = GameObject.FindGameObjectWithTag("GameController");
            GameConstants.CFButtons.SetActive(false);
        }

        // The resume button only appears when StratGameonAdd runs.
        ResumeButton.SetActive(false);

       DefaultBattleGUI.Share.victories.SetActive (false);
		DefaultBattleGUI.Share.tagButtonDummy.SetActive (false);
		StartCoroutine (Delay());
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	IEnumerator Delay()
	{

		GameConstants.TotalMatches = GameConstants.getTotalMatches () + 1;
		GameConstants.setTotalMatches (GameConstants.TotalMatches);
		GameConstants.MatchesWon = GameConstants.getMatchesWon() + 1;
		GameConstants.setMatchesWon(GameConstants.MatchesWon);

		// The counters are updated before this wait, so they are saved even if the menu is
		// destroyed during it.
		yield return new WaitForSeconds(0.3f);

		Player=Instantiate(Resources.Load("Players/"+UFEBridgeScript.instance.enemyIndex)) as GameObject;
		Player.transform.parent=PlayerPosition.transform;
		
		Player.transform.localPosition=new Vector3(0,0,0);
		Player.transform.localRotation=Quaternion.Euler(0,5,0);
		// Raises the model to local y 1 over 0.8 seconds while the entry animation plays.
		iTween.MoveTo (Player.gameObject, iTween.Hash ("y", 1f, "time", 0.8f));
		
		
		Animator Anim = Player.GetComponent<Animator> ();
		Anim.runtimeAnimatorController=Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		Anim.Play ("Entry");
		
		Partner=Instantiate(Resources.Load("Players/"+UFEBridgeScript.instance.enemy2Index)) as GameObject;
		Partner.transform.parent=PartnerPosition.transform;
		
		Partner.transform.localPosition=new Vector3(0,0,0);
		Partner.transform.localRotation=Quaternion.Euler(0,5,0);
		iTween.MoveTo (Partner.gameObject, iTween.Hash ("y", 1f, "time", 0.8f));
		
		
		Animator Anim2 = Partner.GetComponent<Animator> ();
		Anim2.runtimeAnimatorController=Resources.Load("Players/Karatte") as RuntimeAnimatorController;
		Anim2.Play ("Entry");
		// A Totalwins of 0, 3, 6 and so on takes the ad path after 3.5 seconds; 7 wins waits 4
		// seconds and starts directly.
		if (GameConstants.Totalwins  % 3 == 0) {
		 
			Invoke("StratGameonAdd", 3.5f);
		}
		else
		{
		Invoke("StartGame",4f);
		}
	}

	void StartGame()
	{
		// Only Player is destroyed here; Partner stays under its anchor.
		Destroy (Player);
        if (GameConstants.CFButtons != null)
        {
            GameConstants.CFButtons.SetActive(true);
        }

        DefaultBattleGUI.Share.victories.SetActive (true);
		DefaultBattleGUI.Share.tagButtonDummy.SetActive (true);


		GameConstants.TagButton.SetActive (true);
		Destroy(transform.root.gameObject);
	}


    public void ResumePlay()
    {
        // Undoes the pause set by StratGameonAdd, then takes the same steps as StartGame.
        Time.timeScale = 1;

        Destroy(Player);
        if (GameConstants.CFButtons != null)
        {
            GameConstants.CFButtons.SetActive(true);
        }

        DefaultBattleGUI.Share.victories.SetActive(true);
        DefaultBattleGUI.Share.tagButtonDummy.SetActive(true);

        GameConstants.TagButton.SetActive(true);
       
        Destroy(transform.root.gameObject);
    }

    void StratGameonAdd()
    {
        ResumeButton.SetActive(true);

        // Freezes scaled time until ResumePlay sets it back to 1.
        Time.timeScale = 0;
        if (GameObject.FindGameObjectWithTag("UI") != null)
        {
            AdConstants.currentState = AdConstants.States.OnHalfSummaryMenu;
            GameObject.FindGameObjectWithTag("UI").GetComponent<AdController>().ChangeState();
        }
    }
}
