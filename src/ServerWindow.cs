/*
 * Client join window: the user either picks a game from the master server's host list or types an
 * address and port, then Connect joins it. The hosts list and the hostList display are filled
 * together, so a selected display row indexes the matching HostData. OnOpen reloads the last
 * address, port and mode from PlayerPrefs and starts a fresh list. OnClose stores them with the
 * Client connection mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerWindow : MasterServerWindow
{
	public static string WindowName = "GUIWindowMPClient";
	/// <summary>
	/// This initializer reads GamePrefs when the window is built. OnOpen replaces the value if
	/// "remote.ip" is stored.
	/// </summary>
	string remoteIp = GamePrefs.GetString(GamePrefsEnum.GameConnectToServerIP);
	int remotePort = Constants.cDefaultPort;
	bool useHostList = true, hostListRequested;
	GUICompList hostList;
	List<HostData> hosts = new List<HostData>();

	public ServerWindow() : base(560, 250) { }

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);

		// RefreshHostList sets the requested flag only once a master server IP is known, so this
		// check retries every frame until then.
		if (useHostList && !hostListRequested)
			RefreshHostList();

		// Results are appended, to hosts as to the list, and then cleared from MasterServer so the
		// same hosts aren't added again next frame. The comment holds ':'-separated fields. Fields
		// 1 to 4 are shown, field 3 as it is when it isn't a number.
		if (MasterServer.PollHostList().Length > 0)
		{
			// PollHostList is called twice: the first call only tests for results, and this copy
			// is the one appended.
			HostData[] polled = MasterServer.PollHostList();
			// hosts and hostList grow in the same order, which Connect relies on when it indexes
			// hosts by the selected row.
			hosts.AddRange(polled);

			foreach (HostData item in polled)
			{
				string c = item.comment;
				int mode;
				// Example: field 3 "2" is shown as ((EnumGameMode)2).ToString(), while a field 3
				// of "abc" is shown as "abc".
				hostList.AddLine(GamePaths.GetSplitField(':', c, 1) + " - " + item.gameName + " (" + item.connectedPlayers + " players, " +
					GamePaths.ln(GamePaths.GetSplitField(':', c, 2)) + ", " + (int.TryParse(GamePaths.GetSplitField(':', c, 3), out mode) ? ((EnumGameMode)mode).ToString() : GamePaths.GetSplitField(':', c, 3)) +
					", " + GamePaths.GetSplitField(':', c, 4) + ")");
			}

			MasterServer.ClearHostList();
		}

		GUILayout.BeginVertical();
		GUILayout.Space(10f);
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			GUILayout.Label("Select either 'Hosts' for a list of games or 'Direct connect':");
			GUILayout.EndHorizontal();
		GUILayout.Space(10f);
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			// This toggle and the Direct connect toggle form one choice: the second shows
			// useHostList inverted and inverts the result back.
			useHostList = DrawLayoutToggle(useHostList, " Hosts: ");
			GUI.enabled = useHostList;
			hostList.OnGUILayout();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Space(85f);
			if (DrawLayoutButton("Update Host list"))
			{
				// Both lists are cleared together before a new request, so their indexes stay
				// aligned.
				hostList.Clear();
				hosts.Clear();
				RefreshHostList();
			}
			GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		
		GUI.enabled = true;
			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			useHostList = !DrawLayoutToggle(!useHostList, " Direct connect:");
			GUI.enabled = !useHostList;
			remoteIp = GUILayout.TextField(remoteIp, 15, GUILayout.Width(144f));
			GUILayout.Space(10f);
			int port;
			// Input that isn't a number leaves remotePort unchanged.
			if (int.TryParse(GUILayout.TextField(remotePort.ToString(), 7, GUILayout.Width(90f)), out port))
				remotePort = port;
			GUI.enabled = true;
			GUILayout.Space(10f);
			GUILayout.EndHorizontal();
		GUILayout.Space(10f);

			GUILayout.BeginHorizontal();
			GUILayout.Space(20f);
			// Connect is enabled when direct mode has a non-empty IP, or when host mode has a
			// selected row (-1 means no selection).
			GUI.enabled = !useHostList ? remoteIp.Length > 0 : hostList.SelectedItemIndex != -1;
			if (DrawLayoutButton("Connect"))
			{
				if (useHostList && hostList.SelectedItemIndex != -1)
				{
					// The IP comes from field 0 of the host's comment and the port from its
					// HostData.
					remoteIp = GamePaths.GetSplitField(':', hosts[hostList.SelectedItemIndex].comment, 0);
					remotePort = hosts[hostList.SelectedItemIndex].port;
				}

				// OnClose stores remoteIp and remotePort, which already hold the host's values
				// here.
				WindowManager.Close(this);
				// The game joins the server at this address once connected.
				GamePrefs.Set(GamePrefsEnum.GameConnectToServerIP, remoteIp);
				GamePrefs.Set(GamePrefsEnum.GameConnectToServerPort, remotePort);
				Network.Connect(remoteIp, remotePort);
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

	void RefreshHostList()
	{
		// Without a master server IP nothing is requested and the flag stays false.
		if(masterServerIp == null)
			return;

		MasterServer.ipAddress = masterServerIp;
		MasterServer.port = masterServerPort;
		// Old results are cleared before the request, so the next poll returns only this request's
		// hosts.
		MasterServer.ClearHostList();
		MasterServer.RequestHostList(Constants.cMasterServerGameType);
		hostListRequested = true;
	}

	public override void OnOpen()
	{
		if (PlayerPrefs.HasKey("remote.ip"))
			remoteIp = PlayerPrefs.GetString("remote.ip");
		if (PlayerPrefs.HasKey("remote.port"))
			remotePort = PlayerPrefs.GetInt("remote.port");
		if (PlayerPrefs.HasKey("client.usehostlist"))
			useHostList = PlayerPrefs.GetInt("client.usehostlist") == 1;

		// A new empty list, cleared hosts and a reset flag on every open make sure a fresh request
		// fills both lists from index 0.
		hostList = new GUICompList(new Rect(0f, 0f, 450f, 90f), new string[] { });
		hosts.Clear();
		hostListRequested = false;
		
		if(useHostList)
			RefreshHostList();
	}

	public override void OnClose()
	{
		PlayerPrefs.SetString("remote.ip", remoteIp);
		PlayerPrefs.SetInt("remote.port", remotePort);
		// The Client connection mode is stored on every close, Back included.
		GamePrefs.Set(GamePrefsEnum.GameConnectionMode, (int)EnumConnectionMode.Client);
		PlayerPrefs.SetInt("client.usehostlist", useHostList ? 1 : 0);
	}
}
