/*
 * Chooses the opponent in tournament mode, and only survives when the tournament flag is set. The
 * first instance persists across scene loads, keeps the list of teams already drawn and picks the
 * first opponent at once.
 */
using UnityEngine;
using System.Collections;

public class TorunametManagerScript : MonoBehaviour 
{
	private static TorunametManagerScript  mInstance;
	public static int depthOfTournament = 3;

    System.Collections.ArrayList arrayOfTeams;
    public int tournamentProgressStatus = 1;

    public static TorunametManagerScript instance
    {
        get
        {
            if (mInstance == null) 
            {
                Debug.Log("Instance is null");
            }
            return mInstance;
        }
    }

    public void Awake()
    {
        if (!ControllerScript.isTorunament)
        {
            Destroy(this.gameObject);
            return;
        }
        if (mInstance == null)
        {
            mInstance = this;
            arrayOfTeams = new System.Collections.ArrayList();
            Debug.Log("DontDestroyOnLoad");
            DontDestroyOnLoad(this.gameObject);
            selectRandomTeamsForTournament();
        }
        else 
        {
            Debug.Log("DESTROY");
            Destroy(this.gameObject);
        }
    }
	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void selectRandomTeamsForTournament() 
    {
        string[] teams =  ControllerScript.getArrayOfTeams();
        // Draws an index from 0 to 8, so only the first nine teams can be chosen.
        int rnd = Random.Range(0, 9);
        string team = teams[rnd];
        // A team already drawn or equal to team1 makes the method call itself for another draw; a
        // new team is remembered and its index goes to team2.
        if (!arrayOfTeams.Contains(team) && !team.Equals(ControllerScript.team1))
        {
            arrayOfTeams.Add(team);
            ControllerScript.team2 = rnd;
            Debug.Log(ControllerScript.team1 + " VS " + ControllerScript.team2);
        }
        else 
        {
            selectRandomTeamsForTournament();
        }
    }
}
