using UnityEngine;

/// <summary>
/// In-game menu opener; opens the developer panel beside it when the debug pref is on.
/// </summary>
public class cl00cd : cl00bb, INGuiButtonOnClick
{
    public void NGuiButtonOnClick(Transform _t)
    {
    }

    public override void mdv0026()
    {
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InGameMenu);
        // The panel is moved to 150 px from the right edge before it opens.
        if (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) && gameManager.windowManager.IsWindowOpen(ID))
        {
            gameManager.windowManager.GetWindow(cl00cc.fd0000).md0010((float)(Screen.width - 150), 20f);
            gameManager.windowManager.Open(cl00cc.fd0000, false);
        }
    }

    public override void mdv0027()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InGameMenu);
        // Closed every time, even if it never opened.
        gameManager.windowManager.Close(cl00cc.fd0000);
    }

    public static string ID = typeof(cl00cd).Name;
    protected GameManager gameManager;
    protected GameObject wdwTerrainTools;
}
