/*
 * Edit-level setup. The user either picks an existing world from Data/Worlds or names and sizes a
 * new flat world; Start then closes the window and starts a server on the stored game port. OnOpen
 * reloads the seed, new-level name, size and port from the prefs and rebuilds the world and
 * heightmap lists. OnClose stores these values along with levelName and the edit connection mode.
 * The toggles act as radio buttons over createMode, which resets to EditExisting on every open.
 */
using System.IO;
using UnityEngine;

public class OptionsWindow : BaseWindow
{
	public static string WindowName = "GUIWindowEditLevel";
	string levelSize = "10";
	GUICompWorldDirList worldDirList;
	GUICompFileList heightmapList;
	EnumCreateMode createMode;
	int serverPort;

	string levelName = string.Empty;
	string newLevelName = "my level";
	string seed = string.Empty;

	public OptionsWindow() : base(500, 410, true) { }

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.BeginVertical();
		GUILayout.Space(10f);

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Select one of the following options:");
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// GUILayout.Toggle returns true on every frame it is checked, so while in edit mode the
		// heightmap selection is cleared each frame. Clicking an already checked toggle leaves
		// createMode as it was.
		if (GUILayout.Toggle(createMode == EnumCreateMode.EditExisting, " Edit existing level:", GUILayout.Width(130f)))
		{
			createMode = EnumCreateMode.EditExisting;
			heightmapList.Unselect();
		}
		GUILayout.Space(10f);
		worldDirList.OnGUILayout();
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);

		// Clicking a world in the list also switches to edit mode.
		if (worldDirList.OnListClicked())
			createMode = EnumCreateMode.EditExisting;

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Seed: ", GUILayout.Width(60f));
		seed = GUILayout.TextField(seed, 30, GUILayout.MinWidth(110f));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		if (GUILayout.Toggle(createMode == EnumCreateMode.CreateFlat, " Create flat level", GUILayout.Width(130f)))
			createMode = EnumCreateMode.CreateFlat;
		GUILayout.Space(10f);
		GUILayout.Label("Name: ", GUILayout.Width(60f));
		newLevelName = GUILayout.TextField(newLevelName, 30, GUILayout.MinWidth(110f));
		GUILayout.Space(10f);
		GUILayout.Label("Size: ");
		// The size field holds at most 3 characters, so the largest size that can be typed is 999.
		levelSize = GUILayout.TextField(levelSize, 3, GUILayout.MinWidth(40f));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);

		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Note: starting will also create a server on port " + serverPort);
		GUILayout.EndHorizontal();

		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// Start is disabled only when a flat level is to be created and Data/Worlds already holds
		// a folder with that name, or its size is no number.
		int size;
		GUI.enabled = !(createMode == EnumCreateMode.CreateFlat && (Directory.Exists(GamePaths.GetPath("Data/Worlds") + "/" + newLevelName) || !int.TryParse(levelSize, out size)));
		if (DrawLayoutButton("Start"))
		{
			// levelName is set here and read by Close. For CreateFlat it names the world that
			// is generated here, so that Back never generates one.
			if (createMode == EnumCreateMode.EditExisting)
				levelName = worldDirList.Entry;
			else if (createMode == EnumCreateMode.CreateFlat)
				levelName = newLevelName;
			else
				levelName = heightmapList.Entry;

			// int.Parse here depends on Start being enabled in CreateFlat mode only when levelSize
			// parses.
			if (createMode == EnumCreateMode.CreateFlat)
				WorldHelpers.GenerateFlatWorld(levelName, int.Parse(levelSize));
			// Close runs before InitializeServer, so levelName and the edit mode are stored before
			// the server starts.
			WindowManager.Close(this);
			Network.InitializeServer(32, serverPort, false);
		}
		GUI.enabled = true;
		GUILayout.Space(10f);

		if (DrawLayoutButton("Back"))
		{
			WindowManager.Close(this);
			WindowManager.Open(EnumNGUIWindow.TitleMenu.ToString());
		}
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	public override void OnOpen()
	{
		levelName = GamePrefs.GetString(GamePrefsEnum.GameLevelName);

		if (PlayerPrefs.HasKey("level.seed"))
			seed = PlayerPrefs.GetString("level.seed");
		if (PlayerPrefs.HasKey("level.create.name"))
			newLevelName = PlayerPrefs.GetString("level.create.name");
		// The stored int is turned back into text for the size field.
		if (PlayerPrefs.HasKey("level.dim"))
			levelSize = string.Empty + PlayerPrefs.GetInt("level.dim");

		serverPort = GamePrefs.GetInt(GamePrefsEnum.GameServerPort);
		
		createMode = EnumCreateMode.EditExisting;
		// Both lists try to preselect the stored levelName.
		worldDirList = new GUICompWorldDirList(GamePaths.GetPath("Data/Worlds"), new Rect(180f, 12f, 300f, 200f));
		worldDirList.SelectEntry(levelName);
		heightmapList = new GUICompFileList("_dtm.png", null, GamePaths.GetPath("Data/Config"), new Rect(180f, 12f, 300f, 100f));
		heightmapList.SelectEntry(levelName);
	}

	public override void OnClose()
	{
		// This window always stores the edit mode as the connection mode.
		GamePrefs.Set(GamePrefsEnum.GameConnectionMode, (int)EnumConnectionMode.Server_EditMode);
		GamePrefs.Set(GamePrefsEnum.GameLevelName, levelName);
		PlayerPrefs.SetString("level.seed", seed);
		PlayerPrefs.SetString("level.create.name", newLevelName);
		// The size is parsed again for storing; a size that is no number keeps the stored one.
		int size;
		if (int.TryParse(levelSize, out size))
			PlayerPrefs.SetInt("level.dim", size);
	}
}
