// Stand-in for the Unity player that runs the game: the program's start. It points the engine at the
// game's data (src/), builds the objects each scene's scripts look up, loads the menu scene, runs
// about 50 frames a second and takes one command a line on stdin:
//   screen | click <caption> | type <n> <text> | key <KeyCode>[+<KeyCode>…] [frames held] | mouse <x> <y> [button] | open <window name> | frames <n> | quit
// It prints the screen after each command, and ends on quit, at the end of input (but for a dedicated
// server, which runs until it is shut down) or when the game quits.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
	public static int Main(string[] _args)
	{
		Application.dataFolder = FindDataFolder();
		RegisterScenes();
		Engine.LoadLevel("Menu");
		Engine.Frame();
		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				commands.Add(line);
			}
			commands.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();
		while (!Application.quitRequested)
		{
			string command;
			if (commands.TryTake(out command))
			{
				Run(command);
			}
			else if (commands.IsCompleted && !GamePrefs.GetBool(GamePrefsEnum.GameDedicatedServer))
			{
				Application.Quit();
			}
			else
			{
				Engine.Frame();
				Thread.Sleep(20);
			}
		}
		return 0;
	}

	/// <summary>The folder src/ of the repository, found from the program's folder or the working folder.</summary>
	public static string FindDataFolder()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
				{
					return Path.Combine(dir.FullName, "src");
				}
			}
		}
		return Directory.GetCurrentDirectory();
	}

	public static void RegisterScenes()
	{
		Engine.RegisterScene("Menu", BuildMenuScene);
		Engine.RegisterScene("Scene1", BuildScene1);
	}

	/// <summary>The menu scene: the window managers, the NGUI background and labels, and ConnectionHandler.</summary>
	public static void BuildMenuScene()
	{
		new GameObject("GUIWindowManager", typeof(GUIWindowManager));
		BuildNGUIWindows();
		new GameObject("BackgroundImage", typeof(UIPanel), typeof(NGuiPanelFade));
		new GameObject("lblCopyright", typeof(UILabel));
		new GameObject("lblVersion", typeof(UILabel));
		new GameObject("ConnectionHandler", typeof(ConnectionHandler));
	}

	/// <summary>The game scene: its window managers, the chat and the map, the main camera with its gun camera, the connection manager, GameManager, which opens the world the prefs name, and the world object.</summary>
	public static void BuildScene1()
	{
		new GameObject("GUIWindowManager", typeof(GUIWindowManager));
		BuildNGUIWindows();
		BuildChatAndMap();
		GameObject camera = new GameObject("Camera", typeof(Camera));
		camera.tag = "MainCamera";
		new GameObject("GunCamera", typeof(Camera)).transform.parent = camera.transform;
		new GameObject("ConnectionManager", typeof(ConnectionManager));
		new GameObject("GameManager", typeof(GameManager));
		BuildWorldObject();
	}

	/// <summary>The chat window, and the map window's widgets that NGuiMap takes: the map's texture, the parent of its sprites, the marker of the chosen bed, the NGUI camera under the UI root and a blank sprite for its prefabs.</summary>
	public static void BuildChatAndMap()
	{
		new GameObject("Chat", typeof(UILabel), typeof(NGuiWindowChat));
		Transform map = UnityEngine.Object.FindObjectOfType<NGUIWindowManager>().transform.Find("Map");
		NGuiMap ngmap = map.gameObject.AddComponent<NGuiMap>();
		new GameObject("Map", typeof(UITexture)).transform.parent = map;
		ngmap.transformSpritesParent = new GameObject("Sprites").transform;
		ngmap.transformSpritesParent.parent = map;
		ngmap.spriteSelected = new GameObject("Selected", typeof(UISprite)).transform;
		ngmap.spriteSelected.parent = map;
		ngmap.NGUICamera = new GameObject("NGUICamera", typeof(Camera), typeof(UIRoot)).transform;
		GameObject sprite = new GameObject("MapSprite", typeof(UISprite));
		sprite.SetActive(false);
		ngmap.prefabMapSpritePlayer = ngmap.prefabMapSpriteOther = ngmap.prefabMapSpriteSleepingBagPlayer = ngmap.prefabMapSpriteSleepingBagOther = sprite.transform;
	}

	/// <summary>WorldGameObject with blank placeholders for its planes and materials, and what it looks up: the sun and moon, the sky with its clouds (RenderClouds), the level border box and the border planes.</summary>
	public static void BuildWorldObject()
	{
		Transform sunAndMoon = new GameObject("SunAndMoon").transform;
		new GameObject("PlaneMoon").transform.parent = sunAndMoon;
		new GameObject("PlaneSun").transform.parent = sunAndMoon;
		Transform light = new GameObject("SunAndMoonLight").transform;
		new GameObject("LightSun").transform.parent = light;
		new GameObject("LightMoon").transform.parent = light;
		Transform sky = new GameObject("Sky").transform;
		new GameObject("Horizon").transform.parent = sky;
		GameObject clouds = new GameObject("Clouds");
		clouds.transform.parent = sky;
		clouds.AddComponent<RenderClouds>();
		new GameObject("BorderCube", typeof(RenderCube));
		new GameObject("BorderPlanes");
		GameObject plane = new GameObject("Plane", typeof(MeshRenderer));
		plane.SetActive(false);
		WorldGameObject world = new GameObject("WorldGameObject").AddComponent<WorldGameObject>();
		world.prefabWorldPlane = world.prefabSkyPlane = plane.transform;
		world.materialWaterPlane = new Material((Shader)null);
		world.materialGroundPlane = new Material((Shader)null);
	}

	/// <summary>NGUIWindowManager with a closed, blank placeholder for each NGUI window.</summary>
	public static void BuildNGUIWindows()
	{
		GameObject manager = new GameObject("NGUIWindowManager", typeof(NGUIWindowManager));
		foreach (EnumNGUIWindow window in Enum.GetValues(typeof(EnumNGUIWindow)))
		{
			GameObject placeholder = new GameObject(window.ToString());
			placeholder.transform.parent = manager.transform;
			placeholder.SetActive(false);
		}
	}

	private static void Run(string _command)
	{
		string[] parts = _command.Trim().Split(new[] { ' ' }, 2);
		string rest = parts.Length > 1 ? parts[1] : string.Empty;
		int frames = 5;
		switch (parts[0])
		{
			case "click":
				GUI.Click(rest);
				break;
			case "type":
				string[] field = rest.Split(new[] { ' ' }, 2);
				GUI.Type(int.Parse(field[0]), field.Length > 1 ? field[1] : string.Empty);
				break;
			case "key":
				string[] key = rest.Split(' ');
				int held = key.Length > 1 ? int.Parse(key[1]) : 1;
				foreach (string name in key[0].Split('+'))
				{
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), name), held);
				}
				frames = Math.Max(frames, held);
				break;
			case "mouse":
				string[] at = rest.Split(' ');
				Input.mousePosition = new Vector3(float.Parse(at[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
				Input.Press(at.Length > 2 ? (KeyCode)Enum.Parse(typeof(KeyCode), at[2]) : KeyCode.Mouse0);
				break;
			case "scroll":
				Input.Scroll(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "open":
				GUIWindowManager windows = UnityEngine.Object.FindObjectOfType<GUIWindowManager>();
				if (windows == null || windows.GetWindow(rest) == null)
				{
					Console.WriteLine("no window " + rest);
					return;
				}
				windows.SwitchVisible(rest);
				break;
			case "frames":
				frames = int.Parse(rest);
				break;
			case "quit":
				Application.Quit();
				return;
			case "screen":
				frames = 0;
				break;
			default:
				Console.WriteLine("commands: screen, click <caption>, type <n> <text>, key <KeyCode>[+<KeyCode>…] [frames held], mouse <x> <y> [button], scroll <steps>, open <window name>, frames <n>, quit");
				return;
		}
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
		PrintScreen();
	}

	private static void PrintScreen()
	{
		Console.WriteLine("== " + Application.loadedLevelName + " ==");
		NGUIWindowManager ngui = UnityEngine.Object.FindObjectOfType<NGUIWindowManager>();
		if (ngui != null)
		{
			foreach (Transform window in ngui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf))
			{
				Console.WriteLine("[ngui window] " + window.gameObject.name);
			}
		}
		foreach (GUIControl control in GUI.LastPass)
		{
			Console.WriteLine(control);
		}
		// The scene itself is not drawn; its entities are listed with where they stand.
		foreach (EntityBase entity in UnityEngine.Object.FindObjectsOfType(typeof(EntityBase)))
		{
			Console.WriteLine(string.Format("[entity] {0} {1} at ({2:0.0}, {3:0.0}, {4:0.0}){5}{6}", entity.name, entity.EntityId, entity.PosX, entity.PosY, entity.PosZ, entity.IsDead ? ", dead" : entity.OnGround ? ", on the ground" : string.Empty, entity is LivingEntity ? ", health " + ((LivingEntity)entity).Health : string.Empty));
		}
	}
}
