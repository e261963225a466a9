/*
 * Startup controller of the menu scene. Awake reads command-line arguments. With -dedicated it
 * configures and starts a server, then returns early and sets a flag that makes Start, Update and
 * OnFailedToConnect do nothing. Otherwise Awake applies resolution and volume, and in release
 * builds it starts the version check and optional auto-login. Start registers the menu windows and
 * opens the first one based on those results. Both a started server and a successful connection
 * lead to SwitchToGameScene, whose async load Update reports in the loading window.
 */
using UnityEngine;
using System;
using System.IO;


public class ConnectionHandler : MonoBehaviour, IGUIWindowMessageBoxCallback
{
    private GUIWindowManager windowManager;

    private BaseWindow gameWindow;
    private BaseWindow serverWindow;
    private BaseWindow optionsWindow;
    private BaseWindow menuWindow;
    private MessageBoxWindow windowMessageBox;
    private LoadingWindow loadingWindow;

    private BaseWindow guiWindowCheckingVersion;

    public GUISkin gameGUISkin;

	//Background image
    private Transform background;

	private AsyncOperation async;    
    private bool bIsDedicatedServer;


    protected void Awake()
    {
        Debug.Log("Version Alpha 1");

        string[] args = Environment.GetCommandLineArgs();

        // "-port N" sets the port and skips its value, and int.Parse throws on a non-number.
        // "-dedicated world game" needs two following arguments. The loop returns as soon as it
        // handles -dedicated, so a -port given after it is never read.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i].Equals("-port") && args.Length > i + 1)
            {
                GamePrefs.Set(GamePrefsEnum.GameServerPort, int.Parse(args[i + 1]));
                i++;
            }
            else if (args[i].Equals("-dedicated") && args.Length > i + 2)
            {
                Debug.Log(string.Format("Starting dedicated server level={0} game name={1}", args[i + 1], args[i + 2]));

                string world = args[i + 1];
                string name = args[i + 2];

                GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, true);
                GamePrefs.Set(GamePrefsEnum.GameLevelName, world);
                GamePrefs.Set(GamePrefsEnum.GameName, name);
                GamePrefs.Set(GamePrefsEnum.GameConnectionMode, 1);
                // An existing save at Data/Worlds/<world>/Saves/<game>/main.ttw is reused;
                // otherwise a new save is prepared first.
                if (!System.IO.File.Exists(GamePaths.GetPath("Data/Worlds") + "/" + world + "/Saves/" + name + "/main.ttw"))
                {
                    WorldHelpers.PrepareWorldSave(world, name, true, true, true);
                }

                // Allows 32 connections on the configured port with NAT off, and quits when
                // initialisation reports an error.
                NetworkConnectionError error = Network.InitializeServer(32, GamePrefs.GetInt(GamePrefsEnum.GameServerPort), false);
                if (error != NetworkConnectionError.NoError)
                {
                    Debug.Log("Error starting dedicated server: " + error);
                    Application.Quit();
                }


                // Returning here skips the window manager and background lookups, which the
                // dedicated flag then keeps unused.
                bIsDedicatedServer = true;
                return;
            }
        }

        GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, false);

        int width;
        int height;
        // Reads the screen size stored under these PlayerPrefs keys, using the minimum when a key
        // is missing. The next lines then raise any stored value below the minimum to it.
        if (!PlayerPrefs.HasKey("Screenmanager Resolution Width"))
            width = Constants.cMinResolution.x;
        else
            width = PlayerPrefs.GetInt("Screenmanager Resolution Width");

        if (!PlayerPrefs.HasKey("Screenmanager Resolution Height"))
            height = Constants.cMinResolution.y;
        else
            height = PlayerPrefs.GetInt("Screenmanager Resolution Height");
            

        width = Math.Max( width, Constants.cMinResolution.x);
        height = Math.Max( height, Constants.cMinResolution.y);

        // Compares against Screen.currentResolution. Fullscreen defaults to false when its key is
        // absent.
        if (Screen.currentResolution.width != width ||
                Screen.currentResolution.height != height)
        {
            Screen.SetResolution(width, height, PlayerPrefs.HasKey("Screenmanager Is Fullscreen mode") ? (PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") != 0) : false);
        }

        // Caps the stored overall volume at 1 before applying it to AudioListener.volume.
        AudioListener.volume = Math.Min( GamePrefs.GetFloat(GamePrefsEnum.OptionsOverallAudioVolumeLevel) , 1f);
		windowManager = (GUIWindowManager)FindObjectOfType (typeof(GUIWindowManager));

        // A GameObject named "BackgroundImage" must exist in the scene, or this throws.
        background = GameObject.Find("BackgroundImage").transform;

        // Registered in Awake because CheckLoginAndOpenCorrectWindow in Start may open it.
        guiWindowCheckingVersion = new GenericWindow(EnumNGUIWindow.CheckingVersion);
        windowManager.Add(EnumNGUIWindow.CheckingVersion.ToString(), guiWindowCheckingVersion);

        if ( Constants.IS_RELEASE )
        {
            GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, false);

            // The version check only starts when the stored result does not yet begin with OK.
            // Auto-login needs both the preference set and a player name that is not the default.
            if (!LoginService.sCheckVersionResult.StartsWith(LoginService.OK))
                StartCoroutine(LoginService.CheckVersion());

            if (GamePrefs.GetBool(GamePrefsEnum.PlayerAutologin) && !GamePrefs.IsDefault(GamePrefsEnum.PlayerName))
            {
                StartCoroutine(LoginService.Login(GamePrefs.GetString(GamePrefsEnum.PlayerName), GamePrefs.GetString(GamePrefsEnum.PlayerPassword)));
            }
        }
    }

    protected void Start()
    { 
        if (bIsDedicatedServer)
            return;

        // Every window must be registered before CheckLoginAndOpenCorrectWindow opens one by name.
        windowManager.Add(EnumNGUIWindow.TitleMenu.ToString(), new GenericWindow(EnumNGUIWindow.TitleMenu));
        windowManager.Add(EnumNGUIWindow.OptionsSelect.ToString(), new GenericWindow(EnumNGUIWindow.OptionsSelect));
        windowManager.Add(EnumNGUIWindow.OptionsGraphics.ToString(), new GenericWindow(EnumNGUIWindow.OptionsGraphics));
        windowManager.Add(EnumNGUIWindow.OptionsAudio.ToString(), new GenericWindow(EnumNGUIWindow.OptionsAudio));
        windowManager.Add(EnumNGUIWindow.OptionsNetwork.ToString(), new GenericWindow(EnumNGUIWindow.OptionsNetwork));
        windowManager.Add(EnumNGUIWindow.OptionsPlayer.ToString(), new GenericWindow(EnumNGUIWindow.OptionsPlayer));
        windowManager.Add(EnumNGUIWindow.OptionsControls.ToString(), new GenericWindow(EnumNGUIWindow.OptionsControls));
        windowManager.Add(BlankWindow.WindowName, new BlankWindow());

        gameWindow = new GameWindow();
        windowManager.Add(GameWindow.WindowName, gameWindow);
        serverWindow = new ServerWindow();
        windowManager.Add(ServerWindow.WindowName, serverWindow);
        optionsWindow = new OptionsWindow();
        windowManager.Add(OptionsWindow.WindowName, optionsWindow);
        menuWindow = new MenuWindow();
        windowManager.Add(MenuWindow.WindowName, menuWindow);
        // The message box gets this handler as its callback, so its OK button returns to the title
        // menu.
        windowMessageBox = new MessageBoxWindow(this);
        windowManager.Add(MessageBoxWindow.WindowName, windowMessageBox);
        windowManager.Add(StatusWindow.WindowName, new StatusWindow());
        windowManager.Add(HudWindow.WindowName, new HudWindow());
        windowManager.Add(PlayerNameWindow.WindowName, new PlayerNameWindow());
        loadingWindow = new LoadingWindow();
        windowManager.Add(LoadingWindow.WindowName, loadingWindow);

        windowManager.Add(EnumNGUIWindow.NewGame.ToString(), new GenericWindow(EnumNGUIWindow.NewGame));
        windowManager.Add(EnumNGUIWindow.ContinueGame.ToString(), new GenericWindow(EnumNGUIWindow.ContinueGame));
        windowManager.Add(EnumNGUIWindow.CreateWorld.ToString(), new GenericWindow(EnumNGUIWindow.CreateWorld));
        windowManager.Add(EnumNGUIWindow.ConnectToServer.ToString(), new GenericWindow(EnumNGUIWindow.ConnectToServer));
        windowManager.Add(EnumNGUIWindow.Account.ToString(), new GenericWindow(EnumNGUIWindow.Account));
        windowManager.Add(SplashWindow.WindowName, new SplashWindow());

        CheckLoginAndOpenCorrectWindow();
        
        // Labels are found by name and must exist in the scene.
        GameObject label = GameObject.Find("lblCopyright");
        label.GetComponent<UILabel>().text = "Copyright (c) in 2013 by Example Games Studio.";

        label = GameObject.Find("lblVersion");
        label.GetComponent<UILabel>().text = "Version Alpha 1";

        Screen.lockCursor = false;
	}

    /// <summary>
    /// In release builds, a version result not starting with OK shows the checking window and
    /// stops. Otherwise the choice passes to ShowLoginOrTitleMenu. Non-release builds skip both
    /// checks.
    /// </summary>
    private void CheckLoginAndOpenCorrectWindow()
    {
        if (Constants.IS_RELEASE && !LoginService.sCheckVersionResult.StartsWith(LoginService.OK))
        { 
            windowManager.Open(EnumNGUIWindow.CheckingVersion.ToString(), false);
            return;
        }

        ShowLoginOrTitleMenu();
    }

    public void ShowLoginOrTitleMenu()
    {
        // In release builds, any login result other than OK leads to the Account window.
        if (Constants.IS_RELEASE && !LoginService.sLoginResult.Equals(LoginService.OK))
            windowManager.Open(EnumNGUIWindow.Account.ToString(), false);
        else
            windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), false);

    }



	protected void Update () 
	{        
        if (bIsDedicatedServer)
            return;

        // Once a scene load has started, the loading window is opened if closed, and its text is
        // refreshed every frame. The shown value is progress times 118, capped at 100: progress
        // 0.5 shows 59%.
        if (async != null && !windowManager.IsWindowOpen(LoadingWindow.WindowName))
            windowManager.Open(LoadingWindow.WindowName, true);

        if (async != null)
            loadingWindow.SetText(string.Format("Loading please wait: {0:F0}%", Mathf.Min(100f, async.progress * 118f)));
	}

    /// <summary>
    /// Connecting as a client and starting a server both lead to the same scene switch.
    /// </summary>
    protected void OnConnectedToServer()
    {
        SwitchToGameScene();
    }

    protected void OnServerInitialized()
    {
        SwitchToGameScene();
    }

    protected void OnApplicationQuit()
    {
        GamePrefs.Instance.Save();
    }

    /// <summary>
    /// Saves the preferences and loads the game scene.
    /// </summary>
    private void SwitchToGameScene()
    {
        GamePrefs.Instance.Save();
        // Update reads this operation to drive the loading text.
        async = Application.LoadLevelAsync("Scene1");
        // A dedicated server has no background to fade (Awake returned before finding it).
        if (!bIsDedicatedServer)
            ((NGuiPanelFade)background.GetComponent(typeof(NGuiPanelFade))).StartFadeOut();        
    }

    protected void OnFailedToConnect(NetworkConnectionError error)
    {
        if (bIsDedicatedServer)
            return;

        // Shows the connection error in the message box; its OK button goes back to the title
        // menu.
        windowMessageBox.Title = "Error:";
        windowMessageBox.Message = "Could not connect to server: " + error;
        windowManager.Open(windowMessageBox, false);
    }

    public void GUIWindowMessageBox_OnOkPressed()
    {
        windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), false);
    }
}
