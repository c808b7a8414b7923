/*
 * Saves and restores tournament team lists as BinaryFormatter files under
 * Application.persistentDataPath, one file each for wcPlayingTeams, wcKOTeams, wcSFTeams and
 * wcFinalTeams. Each save method serializes the ArrayList it is given. Each load method, only when
 * its file exists, replaces the matching GameConstants list with the one read back. Loading goes
 * through TeamListBinder, which rejects any type outside the team list shape. tournamentTeam is
 * the serialized record for one team.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;	
using System.Runtime.Serialization;
using System;

public class GameStorage : MonoBehaviour
{
	public static GameStorage storage;


	public float health;
	public float experience;


	public void Awake()
	{

	}

	public static void wcSave(System.Collections.ArrayList wcTeams)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create truncates any earlier save at this path, so the file then holds only the
		// list passed in.
		FileStream file = File.Create (Application.persistentDataPath + "/wcTeamInfo.dat");

		// The loop walks GameConstants.wcPlayingTeams rather than wcTeams. Its cast throws
		// InvalidCastException for any entry that is not a tournamentTeam, and that happens after
		// File.Create has already run.
		for (int i = 0; i < GameConstants.wcPlayingTeams.Count; i++) 
		{
			// For Debug purpose
			var t = (tournamentTeam)GameConstants.wcPlayingTeams [i];

		}

		bf.Serialize (file, wcTeams);
		file.Close ();

	}

	public static void wcLoad()
	{

		// With no saved file the method simply returns, and GameConstants.wcPlayingTeams keeps
		// whatever it already held.
		if (File.Exists (Application.persistentDataPath + "/wcTeamInfo.dat")) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			// Without a binder the formatter would create whatever types the file names.
			bf.Binder = new TeamListBinder ();
			// The deserialized list replaces GameConstants.wcPlayingTeams outright; the using
			// block closes the stream even if Deserialize throws.
			using (FileStream file = File.Open (Application.persistentDataPath + "/wcTeamInfo.dat", FileMode.Open))
				GameConstants.wcPlayingTeams = (System.Collections.ArrayList)bf.Deserialize (file);

			for (int i = 0; i < GameConstants.wcPlayingTeams.Count; i++) 
			{
				// For Debug purpose
				var t = (tournamentTeam)GameConstants.wcPlayingTeams [i];
			}

		}
			
	}



	public static void wcS8Save (System.Collections.ArrayList wcSuper8Teams)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/wcSuper8TeamInfo.dat");

		for (int i = 0; i < GameConstants.wcKOTeams.Count; i++) 
		{
			// For Debug purpose
			var t = (tournamentTeam)GameConstants.wcKOTeams [i];

		}

		bf.Serialize (file, wcSuper8Teams);
		file.Close ();
	}

	public static void wcS8Load()
	{
		if (File.Exists (Application.persistentDataPath + "/wcSuper8TeamInfo.dat")) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new TeamListBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/wcSuper8TeamInfo.dat", FileMode.Open))
				GameConstants.wcKOTeams = (System.Collections.ArrayList)bf.Deserialize (file);

			for (int i = 0; i < GameConstants.wcKOTeams.Count; i++) 
			{
				// For Debug purpose
				var t = (tournamentTeam)GameConstants.wcKOTeams [i];
			}

		}

	}

	/// <summary>
	/// Semis the final.
	/// </summary>


	public static void wcS4Save(System.Collections.ArrayList wcSFTeams)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/wcSFTeamInfo.dat");

		for (int i = 0; i < GameConstants.wcSFTeams.Count; i++) 
		{
			// For Debug purpose
			var t = (tournamentTeam)GameConstants.wcSFTeams [i];

		}

		bf.Serialize (file, wcSFTeams);
		file.Close ();

	}

	public static void wcSFLoad()
	{

		if (File.Exists (Application.persistentDataPath + "/wcSFTeamInfo.dat")) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new TeamListBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/wcSFTeamInfo.dat", FileMode.Open))
				GameConstants.wcSFTeams = (System.Collections.ArrayList)bf.Deserialize (file);

			for (int i = 0; i < GameConstants.wcSFTeams.Count; i++) 
			{
				// For Debug purpose
				var t = (tournamentTeam)GameConstants.wcSFTeams [i];
			}

		}

	}


	//Final

	public static void wcFinalSave(System.Collections.ArrayList wcFinalTeams)
	{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + "/wcfinalTeamInfo.dat");

		for (int i = 0; i < GameConstants.wcFinalTeams.Count; i++) 
		{
			// For Debug purpose
			var t = (tournamentTeam)GameConstants.wcFinalTeams [i];

		}

		bf.Serialize (file, wcFinalTeams);
		file.Close ();

	}

	public static void wcFinalLoad()
	{

		if (File.Exists (Application.persistentDataPath + "/wcfinalTeamInfo.dat")) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new TeamListBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/wcfinalTeamInfo.dat", FileMode.Open))
				GameConstants.wcFinalTeams = (System.Collections.ArrayList)bf.Deserialize (file);

			for (int i = 0; i < GameConstants.wcFinalTeams.Count; i++) 
			{
				// For Debug purpose
				var t = (tournamentTeam)GameConstants.wcFinalTeams [i];
			}

		}

	}

	// Only the team list types may be read back from the saved files
	sealed class TeamListBinder : SerializationBinder
	{
		/// <summary>
		/// Types are matched by full name only and the assembly name is ignored. object[] has to be
		/// allowed because an ArrayList keeps its elements in an object array that is serialized
		/// along with it.
		/// </summary>
		public override Type BindToType (string assemblyName, string typeName)
		{
			if (typeName == typeof(System.Collections.ArrayList).FullName)
				return typeof(System.Collections.ArrayList);
			if (typeName == typeof(tournamentTeam).FullName)
				return typeof(tournamentTeam);
			if (typeName == typeof(object[]).FullName)
				return typeof(object[]);

			// Any other type aborts the whole load with SerializationException, and the
			// GameConstants list stays unchanged because the assignment never runs.
			throw new SerializationException ("Unexpected type in saved team data: " + typeName);
		}
	}

}
[Serializable]
public class tournamentTeam
{
	public string name;
	public string PlayerName;
	public int pointss;
	public int matchNumber;
	public int win;
	public int lose;
	public int draw;
	public bool playing;
	public bool alreadyPlayedWithHost;

	/// <summary>
	/// Arguments come in the order points, matchNumber, playing, win, lose, draw, which differs
	/// from the field order, so callers must follow this signature.
	/// </summary>
	public tournamentTeam(string name, string playerName, int points, int matchNumber, bool playing, int win, int lose, int draw, bool alreadyPlayedWithHost)
	{
		this.name = name;
		this.PlayerName = playerName;
		this.pointss = points;
		this.matchNumber= matchNumber;
		this.playing = playing;
		this.win = win;
		this.lose = lose;
		this.draw = draw;
		this.alreadyPlayedWithHost = alreadyPlayedWithHost;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

[Serializable]
public class wcTournament
{

	public System.Collections.ArrayList wcTeams = new System.Collections.ArrayList ();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Appends arr[start] through arr[end] inclusive, so start 0 and end 3 add four teams. An end
	/// past the last index throws ArgumentOutOfRangeException, and a start above end adds nothing.
	/// The same object references are added, so edits made through wcTeams show in arr too.
	/// </summary>
	public void intialized (System.Collections.ArrayList arr, int start, int end)
	{
		for (int i = start; i <= end; i++) 
		{
			wcTeams.Add (arr[i]);
		}
	}
}
