/*
 * Holds the shared match state and the settings for one game session. Per-team arrays are sized so
 * that a team number indexes its own slot directly. The constructor builds lists for teams 1 and
 * 2, gives those teams their starting tickets, and then applies any settings stored in
 * PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerStruct
{
	public int winningTeam = 0;

	public RespawnType myPlayerRespawnReason;

	public int tempMyPlayerTeamNumber;
	public PlayerDataFile tempMyPlayerDataFile;

	public int myPlayerId = EntityBase.NoEntityId;
	public EntityPlayerMP myEntityPlayerMP;
	public Vector3i myEntityPlayerMPLastPosSentToServer;
	public int lastTimePosSentToServer;
	public bool bEntityPlayerFound = false;

	public int timeOfDayInc = 100;

	public int itemId;
	public bool bGoldRecalcNeeded = true;

	//How long in seconds till game over.
	public float secondsToPlay;

	//Team with most points, regardless of game over.
	public int teamWithMostPoints;

	public float lastTimeTicketsDecreased = 0.0f;
	
	public bool bLastWasGameOver;
	public bool bVoted;
	
	/// <summary>
	/// Slot 0 of this array is left null by the constructor.
	/// </summary>
	public List<Vector3>[] radarPointPositions = new List<Vector3>[Constants.cNumberOfTeams + 1];
	public int[] radarPointAreas = new int[Constants.cNumberOfTeams + 1];

	public int[] teamTickets = new int[Constants.cNumberOfTeams + 1];

	public int maxTickets = 0;
	
	public List<Vector3i>[] spawnPointPositions = new List<Vector3i>[Constants.cNumberOfTeams + 1];

	public bool bGUISpawnHealthPackages = true;

	public bool bGUIMonsterDieAtDay = true;

	public int entityIdThatHasFlag = EntityBase.NoEntityId;

	public ServerStruct()
	{
		radarPointPositions[0] = null; //Dead.
		radarPointPositions[1] = new List<Vector3>();
		radarPointPositions[2] = new List<Vector3>();

		// Slot 0 gets an empty list here, unlike the radar array.
		spawnPointPositions[0] = new List<Vector3i>();
		spawnPointPositions[1] = new List<Vector3i>();
		spawnPointPositions[2] = new List<Vector3i>();

		// Only teams 1 and 2 start with tickets, and slot 0 stays 0.
		teamTickets[1] = Constants.cStartTeamTickets;
		teamTickets[2] = Constants.cStartTeamTickets;

		//Load gui params.
		if (PlayerPrefs.HasKey("level.daynightdelay"))
		{
			timeOfDayInc = System.Math.Max(PlayerPrefs.GetInt("level.daynightdelay"), 1); //Always at least one.
		}
		
		if (PlayerPrefs.HasKey("level.mobsdieatday"))
		{
			// Any stored value other than 1 reads as false.
			bGUIMonsterDieAtDay = PlayerPrefs.GetInt("level.mobsdieatday") == 1;
		}
		
		if (PlayerPrefs.HasKey("level.spawnhealth"))
		{
			bGUISpawnHealthPackages = PlayerPrefs.GetInt("level.spawnhealth") == 1;
		}

		if (PlayerPrefs.HasKey("level.minutestoplay"))
		{
			// The stored value is in minutes, so a stored 5 becomes 300 seconds. Without the key,
			// this stays 0.
			secondsToPlay = PlayerPrefs.GetInt("level.minutestoplay") * 60;
		}

		if (PlayerPrefs.HasKey("level.maxtickets"))
		{
			maxTickets = PlayerPrefs.GetInt("level.maxtickets");
		}
	}
}
