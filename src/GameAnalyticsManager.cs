using UnityEngine;

public class GameAnalyticsManager : MonoBehaviour 
{


	//gameAnalytics Variable
	public static string deviceTimeZone;
	public static string deviceLanaguage;

	// Use this for initialization
	void Awake () 
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start ()
	{
		deviceTimeZone = System.TimeZone.CurrentTimeZone.StandardName;
		deviceLanaguage = Application.systemLanguage.ToString ();

	}
	// Update is called once per frame
	void Update () 
	{
		
	}




	/// <summary>
	/// Both overloads do nothing; callers may rely on them only as no-ops.
	/// </summary>
	public static void SendCustomEvent (string eventname)
	{
	}

	public static void SendCustomEvent (string eventname, string eventValue)
	{
	}




	// routine for checking whether first time playing or not.
	public static bool isUserPlayingFirstTime ()
	{
		// Missing key reads as 0, so a fresh install counts as first play.
		if (PlayerPrefs.GetInt ("isUserPlayingMatchFirstTime", 0) == 0) 
		{
			return true;
		} 
		else 
		{
			return false;	
		}
	}

	// routine to save first time effect.
	public static void userPlayingFirstTime()
	{
		PlayerPrefs.SetInt ("isUserPlayingMatchFirstTime", 1);
		PlayerPrefs.Save ();
	}



	public static bool isUserCompleteingMatchFirstTime ()
	{
		if (PlayerPrefs.GetInt ("isUserCompleteingMatchFirstTime", 0) == 0) 
		{
			return true;
		} 
		else 
		{
			return false;	
		}
	}

	// routine to save first time effect.
	public static void userCompleteingMatchFirstTime()
	{
		PlayerPrefs.SetInt ("isUserCompleteingMatchFirstTime", 1);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Clears both first-time flags so the next run counts as new again.
	/// </summary>
	public static void resetUserPlayingFirstTime ()
	{
		PlayerPrefs.SetInt ("isUserPlayingMatchFirstTime", 0);
		PlayerPrefs.SetInt ("isUserCompleteingMatchFirstTime", 0);
		PlayerPrefs.Save ();

	}



	/// <summary>
	/// Quitting during the first session marks first play as done even without finishing a match.
	/// </summary>
	void OnApplicationQuit()
	{
		Debug.Log ("///////////////////////applicaton quit called.");
		if (isUserPlayingFirstTime()) {
			userPlayingFirstTime ();
		}
	}
}
