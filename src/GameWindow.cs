/*
 * Sets up and starts a multiplayer game server, using the master server IP and public flag held by
 * MasterServerWindow. OnOpen loads the last settings from GamePrefs and PlayerPrefs and builds the
 * world, saved-game and game-mode lists. DrawWindow lets the user create a new game from a world
 * or continue a saved one. OnClose writes the fields back. Each start path sets the fields first,
 * then closes the window so OnClose stores them, and only then starts a server on serverPort with
 * Network.InitializeServer. In the web player the form is skipped: fixed settings start a server
 * on the first draw.
 */
using System;
using System.IO;
using UnityEngine;

public class GameWindow : MasterServerWindow
{
	public static string WindowName = "GUIWindowMPServer";
	int serverPort = Constants.cDefaultPort;
	string levelServerName = "192.168.1.102";
	int levelServerPort = Constants.cLevelServerPort;
	bool dedicated;
	GUICompWorldDirList worldDirList;
	string levelName = string.Empty;
	GUICompSavedGameList savedGameList;
	string gameName = "My game";
	float dayNightDelay = 100f;
	GUICompList gameModeList;
	bool mobsDieAtDay, spawnZombies = true;
	bool spawnHealth;
	float minutesToPlay = 5f, maxTickets = 100f, playDimension = 100f;
	EnumConnectionMode connectionMode = EnumConnectionMode.Undef;
	EnumGameMode gameMode = EnumGameMode.Undef;

	public GameWindow() : base(620, Application.isEditor ? 480 : 480) {
		bDrawBackground = !Application.isWebPlayer;
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);

		GUILayout.BeginVertical();
		// In the web player no form is drawn. The settings are fixed, the window closes, and a
		// server for up to 32 connections starts the first time this window draws.
		if (Application.isWebPlayer)
		{
			connectionMode = EnumConnectionMode.Server_PlayMode;
			gameMode = EnumGameMode.ZombieHunt;
			dedicated = false;
			levelName = "Level 1";
			dayNightDelay = 100f;
			spawnZombies = false;
			mobsDieAtDay = true;
			spawnHealth = false;
			playDimension = 100f;
			minutesToPlay = 20f;
			levelServerPort = Constants.cLevelServerPort;
			bPublicGame = false;
			// Close stores the other settings; these have no field in the form, so only the web
			// player stores them.
			PlayerPrefs.SetInt("level.playdim", (int)playDimension);
			PlayerPrefs.SetInt("level.mobsdieatday", mobsDieAtDay ? 1 : 0);
			PlayerPrefs.SetInt("level.spawnhealth", spawnHealth ? 1 : 0);
			PlayerPrefs.SetInt("level.minutestoplay", (int)minutesToPlay);
			// Close runs before InitializeServer, so the values set above are already in the prefs
			// when the server starts.
			WindowManager.Close(this);
			Network.InitializeServer(32, serverPort, false);
		}
		else
		{
			GUILayout.Space(15f);

			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Server Port:", GUILayout.Width(120f));
			int port;
			// Input that isn't a number, such as an empty field while typing, leaves serverPort
			// unchanged. The field holds at most 7 characters.
			if (int.TryParse(GUILayout.TextField(serverPort.ToString(), 7, GUILayout.Width(100f)), out port))
				serverPort = port;
			GUILayout.Space(20f);
			dedicated = DrawLayoutToggle(dedicated, " Dedicated");
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Public game:", GUILayout.Width(120f));
			// The box shows as checked only when the flag is set and a master server IP is known.
			// The flag is updated only once the IP is found, so clicks made while still searching
			// change nothing.
			bool show = DrawLayoutToggle(bPublicGame && masterServerIp != null,  masterServerIp == null ? "  (searching for master server IP...)" : "  (master server IP found)", GUILayout.MaxWidth(220f));
			if (masterServerIp != null)
				bPublicGame = show;

			// Test connection is enabled only for a public game with a known master server IP.
			// GUI.enabled is reset right after this row.
			GUI.enabled = bPublicGame && masterServerIp != null;
			if (DrawLayoutButton("Test connection"))
			{
				((MessageBoxWindow)WindowManager.GetWindow(MessageBoxWindow.WindowName)).Title = "Information";
				((MessageBoxWindow)WindowManager.GetWindow(MessageBoxWindow.WindowName)).Message = "Test connection is not implemented yet!";
				WindowManager.Close(this);
				WindowManager.Open(MessageBoxWindow.WindowName, true);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(15f);
			GUI.enabled = true;

			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Create new game:", GUILayout.Width(120f));
			worldDirList.OnGUILayout();
			GUILayout.EndHorizontal();
			GUI.enabled = true;
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Game name:", GUILayout.Width(120f));
			gameName = GUILayout.TextField(gameName, 40, GUILayout.Width(180f));
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			spawnZombies = DrawLayoutToggle(spawnZombies, " Spawn zombies", GUILayout.Width(160f));
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);
			
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			// Example: for world "Level 1" and game "My game", the button is enabled only if
			// Data/Worlds/Level 1/main.ttw exists, Data/Worlds/Level 1/Saves/My game/main.ttw does
			// not, and the name isn't "Default".
			GUI.enabled = !gameName.Equals("Default") && !File.Exists(GamePaths.GetPath("Data/Worlds") + "/" + worldDirList.Entry + "/Saves/" + gameName + "/main.ttw") && File.Exists(GamePaths.GetPath("Data/Worlds") + "/" + worldDirList.Entry + "/main.ttw");
			if (DrawLayoutButton("Create New Game"))
			{
				levelName = worldDirList.Entry;
				// The save is prepared for the chosen world and game name before the server
				// starts, and the zombie choice is passed along.
				WorldHelpers.PrepareWorldSave(worldDirList.Entry, gameName, spawnZombies, true, true);
				// levelName, gameName and connectionMode must all be set before Close, because
				// OnClose is what writes them to the prefs.
				connectionMode = EnumConnectionMode.Server_PlayMode;
				WindowManager.Close(this);
				Network.InitializeServer(32, serverPort, false);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(4f);

			GUILayout.Space(4f);
			GUI.enabled = true;

			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Saved games:", GUILayout.Width(120f));
			savedGameList.OnGUILayout();
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			if (DrawLayoutButton("Continue saved game"))
			{
				// levelName and gameName are taken from whatever the saved-game list currently has
				// selected.
				levelName = savedGameList.LevelName;
				gameName = savedGameList.GameName;
				connectionMode = EnumConnectionMode.Server_PlayMode;
				WindowManager.Close(this);
				Network.InitializeServer(32, serverPort, false);
			}
			GUILayout.EndHorizontal();

			GUILayout.Space(15f);
		}

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// Back also goes through OnClose, so the form's values are stored even when no game is
		// started.
		if (DrawLayoutButton("Back"))
		{
			WindowManager.Close(this);
			WindowManager.Open(EnumNGUIWindow.TitleMenu.ToString());
		}
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
		// This runs every frame after both branches, so gameMode always holds the list's selected
		// index cast to EnumGameMode. OnOpen sets that index from the stored mode.
		gameMode = (EnumGameMode)gameModeList.SelectedItemIndex;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		
		// Each value keeps its field default when its PlayerPrefs key is absent. GamePrefs values
		// are read without a key check.
		gameName = GamePrefs.GetString(GamePrefsEnum.GameName);
		
		if (PlayerPrefs.HasKey("server.public.game"))
			bPublicGame = PlayerPrefs.GetInt("server.public.game") == 1;

		serverPort = GamePrefs.GetInt(GamePrefsEnum.GameServerPort);

		if (PlayerPrefs.HasKey("levelserver.name"))
			levelServerName = PlayerPrefs.GetString("levelserver.name");
		if (PlayerPrefs.HasKey("levelserver.port"))
			levelServerPort = PlayerPrefs.GetInt("levelserver.port");

		if (PlayerPrefs.HasKey("levelserver.name"))
			levelServerName = PlayerPrefs.GetString("levelserver.name");

		levelName = GamePrefs.GetString(GamePrefsEnum.GameLevelName);
		
		if (PlayerPrefs.HasKey("level.daynightdelay"))
			dayNightDelay = PlayerPrefs.GetInt("level.daynightdelay");
		if (PlayerPrefs.HasKey("level.playdim"))
			playDimension = PlayerPrefs.GetInt("level.playdim");
		if (PlayerPrefs.HasKey("level.mobsdieatday"))
			mobsDieAtDay = PlayerPrefs.GetInt("level.mobsdieatday") == 1;
		if (PlayerPrefs.HasKey("level.spawnhealth"))
			spawnHealth = PlayerPrefs.GetInt("level.spawnhealth") == 1;
		if (PlayerPrefs.HasKey("level.minutestoplay"))
			minutesToPlay = PlayerPrefs.GetInt("level.minutestoplay");
		if (PlayerPrefs.HasKey("level.maxtickets"))
			maxTickets = PlayerPrefs.GetInt("level.maxtickets");
		if (PlayerPrefs.HasKey("game.playmode"))
			gameMode = (EnumGameMode)PlayerPrefs.GetInt("game.playmode");

		// The lists are rebuilt from Data/Worlds on every open. They preselect the stored level
		// and, for saves, the stored game name too.
		worldDirList = new GUICompWorldDirList(GamePaths.GetPath("Data/Worlds"), new Rect(0f, 0f, 200f, 90f));
		worldDirList.SelectEntry(levelName);
		
		savedGameList = new GUICompSavedGameList(GamePaths.GetPath("Data/Worlds"), new Rect(0f, 0f, 200f, 90f));
		savedGameList.SelectEntry(levelName, gameName);
		gameModeList = new GUICompList(new Rect(0f, 0f, 200f, 60f), new string[] { "Deathmatch", "Capture The Block", "Zombie Hunt" });
		// An Undef mode falls back to the Deathmatch entry, so the list always has a valid
		// selection.
		gameModeList.SelectedItemIndex = (gameMode != EnumGameMode.Undef ? (int)gameMode : (int)EnumGameMode.Deathmatch);
	}
	
	public override void OnClose()
	{
		base.OnClose();

		// connectionMode is stored as it stands, which is Server_PlayMode after a start. OnOpen
		// never reloads it.
		GamePrefs.Set(GamePrefsEnum.GameConnectionMode, (int)connectionMode);
		
		PlayerPrefs.SetInt("game.playmode", (int)gameMode);
		GamePrefs.Set(GamePrefsEnum.GameLevelName, levelName);
		PlayerPrefs.SetInt("level.daynightdelay", (int)dayNightDelay);
		PlayerPrefs.SetInt("levelserver.port", levelServerPort);
		PlayerPrefs.SetString("levelserver.name", levelServerName);
		
		GamePrefs.Set(GamePrefsEnum.GameName, gameName);
		GamePrefs.Set(GamePrefsEnum.GameServerPort, serverPort);
		
		// The public flag is stored as 1 only when a master server IP is known.
		PlayerPrefs.SetInt("server.public.game", bPublicGame && masterServerIp != null ? 1 : 0);
		PlayerPrefs.SetString("masterserver.ip", masterServerIp);
		PlayerPrefs.SetInt("masterserver.port", masterServerPort);
	}
}
