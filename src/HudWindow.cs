/*
 * Text window that loads its text from the Texts/demoinfo resource and adds a button that opens a
 * forum page in a new browser tab. On OK it opens the player-name window if no name is stored, and
 * the title menu otherwise.
 */
using UnityEngine;

public class HudWindow : TextFileWindow
{
	public static string WindowName = "GUIWindowDemoInfo";

	public HudWindow() { }

	protected override void loadTextFile()
	{
		textAsset = Resources.Load("Texts/demoinfo") as TextAsset;
	}

	protected override void onGUIOtherButton()
	{
		if (DrawLayoutButton("Visit forum on website (enable popups)"))
			Application.ExternalEval("window.open('" + Constants.cURLPrefix + "/forum/viewforum.php?f=8','_blank')");
	}

	protected override void onOkClicked()
	{
		if (!PlayerPrefs.HasKey("player.name"))
			WindowManager.Open(PlayerNameWindow.WindowName, false);
		else
			WindowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), false);
	}
}
