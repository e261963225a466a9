/*
 * Opens and closes the NGUI in-game menu. When the debug-menu pref is on, it also opens the
 * developer panel near the top-right corner. Closing the menu always closes that panel.
 */
using UnityEngine;

public class GUIWindowInGameMenu : GUIWindow, INGuiButtonOnClick
{
    public GUIWindowInGameMenu(GameManager _gm) : base(ID, 0, 0, false)
    {
        gameManager = _gm;
    }

    public void NGuiButtonOnClick(Transform _t)
    {
    }

    public override void OnOpen()
    {
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InGameMenu);
        // The panel opens only if this menu's own ID already counts as open when OnOpen runs.
        if (GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled) && gameManager.windowManager.IsWindowOpen(ID))
        {
            // x is Screen.width minus 150, so the 140-wide panel sits 10 pixels from the right
            // edge, at y 20.
            gameManager.windowManager.GetWindow(GUIWindowDevPanel.ID).SetPosition(Screen.width - 150, 20f);
            gameManager.windowManager.Open(GUIWindowDevPanel.ID, false);
        }
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InGameMenu);
        gameManager.windowManager.Close(GUIWindowDevPanel.ID);
    }

    public static string ID = typeof(GUIWindowInGameMenu).Name;
    protected GameManager gameManager;
    protected GameObject wdwTerrainTools;
}
