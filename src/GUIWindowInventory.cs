using UnityEngine;

/// <summary>
/// Inventory shell; remembers which sub-window was last shown.
/// </summary>
public class GUIWindowInventory : GUIWindow
{
    public static string ID = typeof(GUIWindowInventory).Name;

    private GameManager gameManager;

    private BaseWindow activeWindow;

    public GUIWindowInventory(GameManager _gameManager) :
        base(ID, 0, 0, false)
    {
        gameManager = _gameManager;
    }

    public override void OnOpen()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InventoryMenu);
        // The first open falls back to GUIWindowBag; later opens reuse the last chosen window.
        if (activeWindow == null)
        {
            activeWindow = gameManager.windowManager.GetWindow(GUIWindowBag.ID);
        }

        gameManager.windowManager.Open(activeWindow, false);
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InventoryMenu);
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
        gameManager.windowManager.Close(activeWindow);
    }

    /// <summary>
    /// Returns the type name of the active window, or an empty string if none is set.
    /// </summary>
    public string GetActiveWindowName()
    {
        if (activeWindow != null)
        {
            return activeWindow.GetType().Name;
        }

        return string.Empty;
    }

    /// <summary>
    /// Swaps the sub-window: the old one is closed first. An unknown ID leaves activeWindow null,
    /// so the next open falls back to GUIWindowBag.
    /// </summary>
    public void SwitchWindow(string _windowId)
    {
        if (activeWindow != null)
        {
            gameManager.windowManager.Close(activeWindow);
        }

        activeWindow = gameManager.windowManager.GetWindow(_windowId);
        if (activeWindow != null)
        {
            gameManager.windowManager.Open(activeWindow, false);
        }
    }
}
