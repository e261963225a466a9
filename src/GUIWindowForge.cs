/*
 * Connects a TileEntityForge to the NGUI forge window. The caller stores the forge with
 * SetTileEntityForge. OnOpen plays a sound, passes the forge to the four named inventory grids,
 * then opens the forge window and the bag. OnClose detaches the grids with null, closes the
 * window, asks the server to unlock the forge's block and closes the bag, so SetTileEntityForge
 * has to be called before the window opens.
 */
using UnityEngine;

public class GUIWindowForge : GUIWindow
{
    public static string ID = typeof(GUIWindowForge).Name;

    /// <summary>
    /// The forge reference is not cleared on close, so a later open without a new
    /// SetTileEntityForge reuses it.
    /// </summary>
    private TileEntityForge forge;
    private GameManager gameManager;

    public GUIWindowForge(GameManager _gm) :
        base(ID, 0, 0, false)
    {
        gameManager = _gm;
    }

    public void SetTileEntityForge(TileEntityForge _te)
    {
        forge = _te;
    }

    public override void OnOpen()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_open");
        // The grids receive the forge before the NGUI forge window is opened.
        SetForgeOnGrids(forge);
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.Forge);
        WindowManager.OpenBag(false);
    }

    private void SetForgeOnGrids(TileEntityForge tileEntity)
    {
        Transform twindow = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
        // If the forge window transform is missing, no grid is updated, but OnOpen still opens the
        // window and the bag.
        if (twindow == null)
        {
            return;
        }

        Transform tfuelGrid = twindow.Find("InvFuel");
        // Each of the four children is looked up by name, and a missing child or one without
        // NGuiInvGridForge is skipped without affecting the others.
        if (tfuelGrid != null && tfuelGrid.GetComponent<NGuiInvGridForge>() != null)
        {
            tfuelGrid.GetComponent<NGuiInvGridForge>().SetTileEntityForge(tileEntity);
        }

        Transform tinputGrid = twindow.Find("InvInput");
        if (tinputGrid != null && tinputGrid.GetComponent<NGuiInvGridForge>() != null)
        {
            tinputGrid.GetComponent<NGuiInvGridForge>().SetTileEntityForge(tileEntity);
        }

        Transform tmoldGrid = twindow.Find("InvMold");
        if (tmoldGrid != null && tmoldGrid.GetComponent<NGuiInvGridForge>() != null)
        {
            tmoldGrid.GetComponent<NGuiInvGridForge>().SetTileEntityForge(tileEntity);
        }

        Transform toutputGrid = twindow.Find("InvOutput");
        if (toutputGrid != null && toutputGrid.GetComponent<NGuiInvGridForge>() != null)
        {
            toutputGrid.GetComponent<NGuiInvGridForge>().SetTileEntityForge(tileEntity);
        }
    }

    public override void OnClose()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Forge/forge_close");
        // Passing null detaches all four grids from the forge before the window closes.
        SetForgeOnGrids(null);
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.Forge);
        // Uses the forge kept from open; if SetTileEntityForge was never called this throws before the unlock
        // and the bag close.
        Vector3i blockPos = forge.ToWorldPos();
        // The unlock request carries the cluster index, world block position and entity id of the
        // kept forge.
        gameManager.TEUnlockServer(forge.GetClrIdx(), blockPos, forge.entityId);
        WindowManager.CloseBag();
    }
}
