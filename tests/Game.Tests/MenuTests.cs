/*
 * Loads the Menu scene that the host registers and drives it frame by frame, clicking buttons by
 * caption, typing into numbered fields and reading the GUI's last pass as text. Each test gets a
 * new temporary persistent folder, reloaded PlayerPrefs and a new GamePrefs. Dispose shuts down
 * every GameManager, disconnects, loads an empty scene and resets screen size, volume and prefs,
 * so the next test starts from defaults. Network tests reserve a free loopback port by opening a
 * listener on port 0 and stopping it, and the release test runs a small HttpListener site that
 * echoes each request back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene as the host builds it, driven frame by frame like the host does.
/// </summary>
public class MenuTests : IDisposable
{
	private readonly string folder = Directory.CreateTempSubdirectory().FullName;
	private readonly string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;
	private GUIWindowManager windows;

	public MenuTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = Host.FindDataFolder();
		PlayerPrefs.Reload();
		GamePrefs.Instance = new GamePrefs();
		Host.RegisterScenes();
		// An empty scene for Dispose to load, so that the menu or game scene a test left behind is
		// unloaded.
		Engine.RegisterScene("Empty", () => { });
	}

	public void Dispose()
	{
		// Every GameManager a test started is shut down before the network disconnects and the
		// scene is swapped.
		foreach (GameManager gm in UnityEngine.Object.FindObjectsOfType(typeof(GameManager)))
		{
			gm.Shutdown();
		}
		Network.Disconnect();
		Engine.LoadLevel("Empty");
		// The following frame runs the load, as it does in StartMenu.
		Engine.Frame();
		Application.quitRequested = false;
		Application.persistentFolder = oldPersistent;
		Application.dataFolder = oldData;
		// Screen size and volume go back to the values the resolution and volume test changes:
		// 1024 by 768 windowed, and full volume.
		UnityEngine.Screen.SetResolution(1024, 768, false);
		AudioListener.volume = 1f;
		PlayerPrefs.Reload();
		GamePrefs.Instance = new GamePrefs();
		Directory.Delete(folder, true);
	}

	private void StartMenu()
	{
		Engine.LoadLevel("Menu");
		Engine.Frame();
		// The window manager is looked up after the menu's first frame has run.
		windows = UnityEngine.Object.FindObjectOfType<GUIWindowManager>();
	}

	private void Open(string _window)
	{
		// The title menu is closed first so that the pass read by Screen shows the opened window
		// without it.
		windows.Close(EnumNGUIWindow.TitleMenu.ToString());
		windows.Open(_window, false);
		Engine.Frame();
	}

	private static void Click(string _caption)
	{
		// Two frames after each click; the tests read the window or scene the click leads to only
		// after both.
		GUI.Click(_caption);
		Engine.Frame();
		Engine.Frame();
	}

	private static void Type(int _field, string _text)
	{
		GUI.Type(_field, _text);
		Engine.Frame();
	}

	private static string Screen()
	{
		return string.Join("\n", GUI.LastPass);
	}

	private static bool TitleMenuOpen()
	{
		return NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.TitleMenu).gameObject.activeSelf;
	}

	private static void FramesUntil(Func<bool> _done)
	{
		// At most 500 frames about 10 ms apart, which gives work done off the frame, such as web
		// requests, time to finish. It returns quietly on timeout, and the caller's asserts report
		// the failure.
		for (int i = 0; i < 500 && !_done(); i++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void StartUpAppliesSavedResolutionAndVolumeAndOpensTheTitleMenu()
	{
		PlayerPrefs.SetInt("Screenmanager Resolution Width", 1280);
		PlayerPrefs.SetInt("Screenmanager Resolution Height", 500);
		GamePrefs.Set(GamePrefsEnum.OptionsOverallAudioVolumeLevel, 0.5f);
		StartMenu();
		Assert.Equal(1280, UnityEngine.Screen.width);
		// The saved width of 1280 is kept, but the saved height of 500 comes back as 600.
		Assert.Equal(600, UnityEngine.Screen.height);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.True(TitleMenuOpen());
		Assert.IsType<GameWindow>(windows.GetWindow(GameWindow.WindowName));
		Assert.IsType<PlayerNameWindow>(windows.GetWindow(PlayerNameWindow.WindowName));
		Assert.Equal("Version Alpha 1", GameObject.Find("lblVersion").GetComponent<UILabel>().text);
	}

	[Fact]
	public void HostStartsTheMenuAndTakesThePortOption()
	{
		// Runs Host.dll as a separate process in the temporary folder with -port 26001. The
		// commands on stdin open a window and quit, and the process prints its GUI, which shows
		// the title menu and the Client button.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " -port 26001");
		start.WorkingDirectory = folder;
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		using (Process host = Process.Start(start))
		{
			host.StandardInput.Write("open GUIWindowMPChoose\nquit\n");
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			Assert.Contains("[ngui window] TitleMenu", output);
			Assert.Contains("[button] Client", output);
		}
		// The port option is written to prefs.txt in the working folder.
		Assert.Contains("GameServerPort=26001", File.ReadAllText(Path.Combine(folder, "prefs.txt")));
	}

	[Fact]
	public void MenuWindowOpensGameWindowServerWindowAndTitleMenu()
	{
		StartMenu();
		Open(MenuWindow.WindowName);
		Click("Server");
		Assert.True(windows.IsWindowOpen(GameWindow.WindowName));
		Assert.False(windows.IsWindowOpen(MenuWindow.WindowName));
		windows.Close(GameWindow.WindowName);
		Open(MenuWindow.WindowName);
		Click("Client");
		Assert.True(windows.IsWindowOpen(ServerWindow.WindowName));
		windows.Close(ServerWindow.WindowName);
		Open(MenuWindow.WindowName);
		Click("Back");
		Assert.True(TitleMenuOpen());
	}

	[Fact]
	public void GameWindowCreatesASaveStartsTheServerAndLoadsScene1()
	{
		// A level with a header and a save named Old make the window list both "Level 1" and
		// "Level 1 - Old".
		Directory.CreateDirectory(Path.Combine(folder, "Data/Worlds/Level 1/Saves/Old"));
		new WorldFileHeader().Save(Path.Combine(folder, "Data/Worlds/Level 1/main.ttw"));
		File.WriteAllText(Path.Combine(folder, "Data/Worlds/Level 1/Saves/Old/main.ttw"), "save");
		StartMenu();
		Open(GameWindow.WindowName);
		Assert.Contains("[selected] Level 1\n", Screen());
		Assert.Contains("[selected] Level 1 - Old", Screen());
		// Field 2 takes the new game's name; the third frame after the click finds the save
		// created, the server running and Scene1 loaded.
		Type(2, "Test game");
		GUI.Click("Create New Game");
		Engine.Frame();
		Engine.Frame();
		Assert.Contains("[label] Loading please wait: 0%", Screen());
		Engine.Frame();
		Assert.True(File.Exists(Path.Combine(folder, "Data/Worlds/Level 1/Saves/Test game/main.ttw")));
		Assert.True(Network.isServer);
		Assert.Equal("Scene1", Application.loadedLevelName);
		// prefs.txt stores the game name escaped, with the space written as %20.
		Assert.Contains("GameName=Test%20game", File.ReadAllText(Path.Combine(folder, "prefs.txt")));
	}

	[Fact]
	public void ServerWindowConnectsToTheTypedAddressAndLoadsScene1()
	{
		// A plain listener on a free port stands in for the server. It is stopped after Connect is
		// clicked, and the next frame finds the client connected with Scene1 loaded.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		StartMenu();
		Open(ServerWindow.WindowName);
		Click(" Direct connect:");
		Assert.Contains("[field] 127.0.0.1", Screen());
		Type(2, ((IPEndPoint)server.LocalEndpoint).Port.ToString());
		Click("Connect");
		server.Stop();
		Engine.Frame();
		Assert.True(Network.isClient);
		Assert.Equal("Scene1", Application.loadedLevelName);
	}

	[Fact]
	public void FailedConnectShowsTheMessageBoxWhoseOkOpensTheTitleMenu()
	{
		// The port is free again once the listener stops, so the connect fails and the message box
		// reports ConnectionFailed.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
		free.Stop();
		StartMenu();
		Open(ServerWindow.WindowName);
		Click(" Direct connect:");
		Type(2, port);
		Click("Connect");
		Assert.Contains("[label] Error:\n[label] Could not connect to server: ConnectionFailed", Screen());
		Click("Ok");
		Assert.False(windows.IsWindowOpen(MessageBoxWindow.WindowName));
		Assert.True(TitleMenuOpen());
	}

	[Fact]
	public void OptionsWindowCreatesAFlatLevelAndStartsTheServer()
	{
		StartMenu();
		Open(OptionsWindow.WindowName);
		// Fields 2 and 3 take the level name Flat and size 2. Start writes the world, stores the
		// level name and edit mode in the prefs, and loads Scene1.
		Click(" Create flat level");
		Type(2, "Flat");
		Type(3, "2");
		Click("Start");
		Engine.Frame();
		Assert.True(File.Exists(Path.Combine(folder, "Data/Worlds/Flat/main.ttw")));
		Assert.Equal("Flat", GamePrefs.GetString(GamePrefsEnum.GameLevelName));
		Assert.Equal((int)EnumConnectionMode.Server_EditMode, GamePrefs.GetInt(GamePrefsEnum.GameConnectionMode));
		Assert.Equal("Scene1", Application.loadedLevelName);
		GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
		Assert.True(gm.World.IsEditor() && Block.IsEditorMode);
		// In editor mode slot 1 holds 999, and the zombie spawned at x 5.5 has not moved after 100
		// frames.
		Assert.Equal(999, gm.ss.myEntityPlayerMP.inventory.GetItem(1).count);
		EntityBase zombie = EntityFactory.CreateEntity(gm.World, EntityClass.FromString("zombie01"), new Vector3(5.5f, 64f, 0.5f));
		gm.World.SpawnEntityInWorld(zombie, false);
		for (int i = 0; i < 100; i++)
		{
			Engine.Frame();
		}
		Assert.Equal(5.5f, zombie.PosX);
	}

	[Fact]
	public void OptionsWindowWithNoSizeCreatesNoFlatLevelAndGoesBack()
	{
		StartMenu();
		Open(OptionsWindow.WindowName);
		// With the size field empty, Start stays disabled. Back returns to the title menu, and the
		// connection mode is still Server_EditMode.
		Type(3, "");
		Click(" Create flat level");
		Assert.Contains("[button, disabled] Start", Screen());
		Click("Back");
		Assert.True(TitleMenuOpen());
		Assert.Equal((int)EnumConnectionMode.Server_EditMode, GamePrefs.GetInt(GamePrefsEnum.GameConnectionMode));
	}

	[Fact]
	public void DemoInfoShowsTheTextAndOkAsksForThePlayerNameFirst()
	{
		StartMenu();
		Open(HudWindow.WindowName);
		Assert.StartsWith("[label] Alpha 1", Screen());
		Click("Ok");
		Assert.True(windows.IsWindowOpen(PlayerNameWindow.WindowName));
		Type(1, "Ann");
		Click("Ok");
		// The name typed into field 1 is saved under the "player.name" key.
		Assert.Equal("Ann", PlayerPrefs.GetString("player.name"));
		Assert.True(TitleMenuOpen());
	}

	[Fact]
	public void PrefsSavedAtQuitAreReadBackAtTheNextStart()
	{
		StartMenu();
		// The port starts at its default. After Quit saves the prefs, a fresh GamePrefs reads
		// 26002 and autologin back, while the name, never set, stays at its default.
		Assert.True(GamePrefs.IsDefault(GamePrefsEnum.GameServerPort));
		GamePrefs.Set(GamePrefsEnum.GameServerPort, 26002);
		GamePrefs.Set(GamePrefsEnum.PlayerAutologin, true);
		Application.Quit();
		PlayerPrefs.Reload();
		GamePrefs.Instance = new GamePrefs();
		Assert.Equal(26002, GamePrefs.GetInt(GamePrefsEnum.GameServerPort));
		Assert.True(GamePrefs.GetBool(GamePrefsEnum.PlayerAutologin));
		Assert.False(GamePrefs.IsDefault(GamePrefsEnum.GameServerPort));
		Assert.True(GamePrefs.IsDefault(GamePrefsEnum.PlayerName));
	}

	[Fact]
	public void ReleaseStartChecksTheVersionAndLogsInThroughTheWebSite()
	{
		// The freed port becomes the local web site's address.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener site = new HttpListener();
		site.Prefixes.Add("http://localhost:" + port + "/");
		site.Start();
		string oldPrefix = Constants.cURLPrefix;
		// The site's prefix without its trailing slash becomes the URL base for the release
		// checks. The finally block puts it back and also resets IS_RELEASE and both results.
		Constants.cURLPrefix = site.Prefixes.First().TrimEnd('/');
		Constants.IS_RELEASE = true;
		// One BeginGetContext starts the site; Answer re-arms it for each further request.
		site.BeginGetContext(Answer, site);
		GamePrefs.Set(GamePrefsEnum.PlayerAutologin, true);
		GamePrefs.Set(GamePrefsEnum.PlayerName, "Ann");
		try
		{
			StartMenu();
			Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CheckingVersion).gameObject.activeSelf);
			// Both results start empty and wait for the site's replies. Answer sends " path
			// form\n", and the asserted results hold that reply without the outer space and line
			// end. The login carries the name in lower case and an empty password.
			FramesUntil(() => LoginService.sCheckVersionResult != string.Empty && LoginService.sLoginResult != string.Empty);
			Assert.Equal("/php/checkversion.php version=Alpha&number=1", LoginService.sCheckVersionResult);
			Assert.Equal("/php/checklogin.php username=ann&password=", LoginService.sLoginResult);
		}
		finally
		{
			Constants.IS_RELEASE = false;
			Constants.cURLPrefix = oldPrefix;
			LoginService.sCheckVersionResult = LoginService.sLoginResult = string.Empty;
			site.Close();
		}
	}

	/// <summary>The web site: it answers each request with its path and form, and a line end.</summary>
	private static void Answer(IAsyncResult _result)
	{
		HttpListener site = (HttpListener)_result.AsyncState;
		HttpListenerContext context;
		try
		{
			// EndGetContext throws once the site is closed in the test's finally block; the
			// callback then returns without re-arming.
			context = site.EndGetContext(_result);
		}
		catch (Exception)
		{
			return;
		}
		// Re-armed before answering, so that the next request, such as the login after the version
		// check, is also taken.
		site.BeginGetContext(Answer, site);
		// The reply is a space, the request path, a space, the whole request body, and a line end.
		string reply = " " + context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd() + "\n";
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(reply);
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}
}
