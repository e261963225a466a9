/*
 * Drawn every GUI frame; the text field keeps its text in playerName, at most 20 characters. The
 * trimmed name is what gets saved, to both PlayerPrefs and GamePrefs.
 */
using UnityEngine;

/// <summary>
/// Asks for the player's name; OK stores it and opens the title menu.
/// </summary>
public class PlayerNameWindow : BaseWindow
{
	public static string WindowName = "GUIWindowPlayerName";

	private string playerName = string.Empty;

	public PlayerNameWindow() : base(400, 100, true) { }

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.Space(20f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label("Player name:", GUILayout.Width(120f));
		playerName = GUILayout.TextField(playerName, 20, GUILayout.Width(180f));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// OK stays disabled while the name is blank or only spaces. enabled is reset afterwards so
		// later controls are not greyed out.
		GUI.enabled = playerName.Trim().Length > 0;
		if (DrawLayoutButton("Ok"))
		{
			PlayerPrefs.SetString("player.name", playerName.Trim());
			GamePrefs.Set(GamePrefsEnum.PlayerName, playerName.Trim());
			WindowManager.Close(this);
			WindowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), false);
		}
		GUI.enabled = true;
		GUILayout.EndHorizontal();
	}
}
