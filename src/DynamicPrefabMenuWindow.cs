/*
 * Draws a prefab editing window with fixed pixel positions on every GUI pass, moving contentY down
 * after each control. Whether each button is enabled depends on two things: whether the selection
 * tool has an active selection, and whether the dynamic prefab decorator has an active prefab
 * instance. The actions move blocks between the world, the tool's clipboard storage, prefab
 * instances and prefab files on disk. DrawWindow reads guiEntryList, which only OnOpen builds, so
 * the window must be opened before it is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicPrefabMenuWindow : BaseWindow
{
    private GUICompFileList guiEntryList;
    private GameManager gameManager;

    /// <summary>
    /// Name typed in the text field below, capped at 30 characters; the create and save buttons use
    /// it as the prefab file name.
    /// </summary>
    private string newEntry = "name";

    /// <summary>
    /// These four values back the block replace text fields, so typed numbers survive from one GUI
    /// pass to the next.
    /// </summary>
    private int blockToReplaceId;
    private int blockToReplaceRotation;
    private int blockId;
    private int blockType;

    public static string WindowId = "GUIWindowDynamicPrefabMenu";

    public DynamicPrefabMenuWindow(GameManager _gm) : base(470, 550, true)
    {
        gameManager = _gm;
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        int contentX = 10;
        int contentY = 15;
        int width = 135;
        int buttonSize = 22;

        ItemOldSelectionTool tool = gameManager.GetSelectionTool();
        // Needs both the decorator and an active instance; when either is missing, pi is null, and
        // later steps read pi only behind this flag, either directly or through GUI.enabled.
        bool bPrefabDecoratorIsThere = gameManager.GetDynamicPrefabDecorator() != null && gameManager.GetDynamicPrefabDecorator().ActivePrefab != null;
        PrefabInstance pi = bPrefabDecoratorIsThere ? gameManager.GetDynamicPrefabDecorator().ActivePrefab : null;

        // Full column width; paired buttons use width / 2 - 10 = 125, and the right one starts at
        // contentX + width / 2 + 10 = 155.
        width = 270;
        if (bPrefabDecoratorIsThere)
        {
            GUI.Label(new Rect(contentX, contentY, width, buttonSize), "Prefab: " + pi.prefab.filename + "        Rotation: " + pi.rotation);
            contentY += 25;
        }
        GUI.enabled = tool.SelectionActive;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Clear selection"))
        {
            // Fills the selected cube with air.
            BlockTools.Cube(gameManager, tool.SelectionStart, tool.SelectionEnd, BlockValue.Air, 0);
        }
        contentY += 25;

        GUI.enabled = true;
        // The button is drawn and clickable even without a decorator; the null check after it only
        // skips the save.
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Save all prefab positions") && gameManager.GetDynamicPrefabDecorator() != null)
        {
            gameManager.GetDynamicPrefabDecorator().Save();
        }
        contentY += 25;

        // Allowed only when the bounding box matches the prefab and it is unrotated, because the
        // click copies the world blocks back into the prefab and overwrites its file.
        GUI.enabled = bPrefabDecoratorIsThere && pi.IsBBInSyncWithPrefab() && pi.rotation == 0;
        string strPrefab = bPrefabDecoratorIsThere ? ("'" + pi.prefab.filename + "'") : string.Empty;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Save selected prefab " + strPrefab))
        {
            pi.CopyFromWorld(gameManager.World);
            pi.prefab.Save(pi.prefab.filename);
        }
        contentY += 25;
        GUI.enabled = tool.SelectionActive || bPrefabDecoratorIsThere;
        if (DrawButton(new Rect(contentX, contentY, width / 2 - 10, buttonSize), "Create new prefab"))
        {
            // A live selection takes precedence: a new prefab named newEntry is created at the
            // selection start.
            if (tool.SelectionActive && gameManager.GetDynamicPrefabDecorator() != null)
            {
                gameManager.GetDynamicPrefabDecorator().CreateNewPrefabAndActivate(newEntry, tool.SelectionStart, null);
            }
            else if (bPrefabDecoratorIsThere)
            {
                // With no selection, the active prefab is saved under the new name and its
                // rotation reset to 0; the list is rebuilt so the new file appears.
                pi.prefab.filename = newEntry;
                pi.prefab.Save(pi.prefab.filename);
                pi.rotation = 0;
                recreateFileList();
            }
        }
        contentY += 25;

        GUI.enabled = tool.SelectionActive;
        if (DrawButton(new Rect(contentX, contentY, width / 2 - 10, buttonSize), "Save new prefab:"))
        {
            // Copies the selected blocks with entities into the tool's storage, passing an empty
            // list; the copy is then written under newEntry, the file list is refreshed and the
            // window closes.
            tool.storage.CopyFromWorldWithEntities(gameManager.World, tool.SelectionStart, tool.SelectionEnd, new List<int>());
            tool.storage.Save(newEntry);
            guiEntryList.UpdateLevels();
            WindowManager.Close(this);
        }
        contentY += 25;

        newEntry = GUI.TextField(new Rect(contentX, contentY, width, buttonSize), newEntry, 30);
        contentY += 30;

        width = 135;
        // Both load buttons need an entry picked in the file list.
        GUI.enabled = guiEntryList.Entry.Length > 0;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Load into clipboard"))
        {
            if (tool.storage.Load(guiEntryList.Entry))
            {
                // After a successful load, the selection is resized to the loaded size; a failed
                // load leaves the window open.
                tool.SelectionSizeSet(tool.storage.size.ToVector3());
                WindowManager.Close(this);
            }
        }
        contentY += 25;
        GUI.enabled = tool.SelectionActive;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Load into prefab") && gameManager.GetDynamicPrefabDecorator() != null)
        {
            Prefab prefab = new Prefab();
            // A prefab that fails to load is not placed, and the window stays open.
            if (prefab.Load(guiEntryList.Entry))
            {
                gameManager.GetDynamicPrefabDecorator().CreateNewPrefabAndActivate(guiEntryList.Entry, tool.SelectionStart, prefab);
                WindowManager.Close(this);
            }
        }
        contentY += 25;
        GUI.enabled = bPrefabDecoratorIsThere;
        // Replaces the active prefab with the loaded file; the window stays open whether or not
        // the load succeeds.
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Repl. active prefab") && gameManager.GetDynamicPrefabDecorator() != null)
        {
            Prefab prefab = new Prefab();
            if (prefab.Load(guiEntryList.Entry))
                gameManager.GetDynamicPrefabDecorator().ReplaceActivePrefab(gameManager.World, prefab);
        }
        contentY += 25;

        GUI.enabled = true;
        // The file list draws in its own rectangle at x 290, to the right of the 270-wide button
        // column.
        guiEntryList.OnGUI();

        contentY += 100;
        width = 270;
        // Enabled once the bounding box has moved since the last copy; the old blocks are cleaned
        // out before the prefab is copied in at the new position.
        GUI.enabled = bPrefabDecoratorIsThere && !pi.boundingBoxPosition.Equals(pi.lastCopiedPrefabPosition);
        if (DrawButton(new Rect(contentX, contentY, width / 2 - 10, buttonSize), "Apply BB position"))
        {
            pi.CleanFromWorld(gameManager.World, true);
            pi.CopyIntoWorld(gameManager.World, true);
        }
        GUI.enabled = bPrefabDecoratorIsThere && !pi.boundingBoxSize.Equals(pi.prefab.size);
        if (DrawButton(new Rect(contentX + width / 2 + 10, contentY, width / 2 - 10, buttonSize), "Apply BB size"))
        {
            pi.ResizePrefabToBoundingBoxSize(gameManager.World);
        }
        contentY += 25;

        // Enabled only for an out-of-sync box whose prefab is already in the world; it moves the
        // box back to the last copied position and the prefab's size.
        GUI.enabled = bPrefabDecoratorIsThere && !pi.IsBBInSyncWithPrefab() && pi.bPrefabCopiedIntoWorld;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Revert bounding box changes"))
        {
            pi.SetBoundingBoxPosition(gameManager.World, gameManager.GetDynamicPrefabDecorator().ActivePrefab.lastCopiedPrefabPosition);
            pi.SetBoundingBoxSize(gameManager.World, pi.prefab.size);
        }
        contentY += 25;

        GUI.enabled = bPrefabDecoratorIsThere;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Delete prefab"))
        {
            gameManager.GetDynamicPrefabDecorator().RemoveActivePrefab(gameManager.World);
        }
        contentY += 25;

        GUI.enabled = bPrefabDecoratorIsThere;
        // Each pass reads the prefab's flag, shows it and writes the toggle result back; with no
        // prefab it shows false and the result is discarded.
        bool bCopyAirBlocks = bPrefabDecoratorIsThere ? pi.prefab.bCopyAirBlocks : false;
        bCopyAirBlocks = DrawToggle(new Rect(contentX, contentY, width, buttonSize), bCopyAirBlocks, " Also copy air blocks");
        if (bPrefabDecoratorIsThere)
            pi.prefab.bCopyAirBlocks = bCopyAirBlocks;
        contentY += 25;

        GUI.enabled = bPrefabDecoratorIsThere;
        bool bAllowTopSoilDecos = bPrefabDecoratorIsThere ? pi.prefab.bAllowTopSoilDecorations : false;
        bAllowTopSoilDecos = DrawToggle(new Rect(contentX, contentY, width, buttonSize), bAllowTopSoilDecos, " Allow top soil decorations");
        if (bPrefabDecoratorIsThere)
            pi.prefab.bAllowTopSoilDecorations = bAllowTopSoilDecos;
        contentY += 25;

        GUI.enabled = bPrefabDecoratorIsThere;
        if (DrawButton(new Rect(contentX, contentY, width, buttonSize), "Replace block/instance"))
        {
            // Builds the block values from the four fields; the rotation and type are cast to
            // byte, so for example 257 keeps only its low 8 bits and becomes 1.
            pi.ReplaceBlocks(gameManager.World, new BlockValue().SetAll(blockToReplaceId, 0, 0, 0, (byte) blockToReplaceRotation),
                                    new BlockValue().SetAll(blockId, 0, 0, 0, (byte) blockType));
        }
        contentY += 25;
        // int.TryParse writes 0 when the text is not a number, so clearing or mistyping a field
        // resets it to 0 on the next pass.
        int.TryParse(GUI.TextField(new Rect(contentX, contentY, 40, buttonSize), string.Empty + blockToReplaceId, 30), out blockToReplaceId);
        int.TryParse(GUI.TextField(new Rect(contentX + 50, contentY, 40, buttonSize), string.Empty + blockToReplaceRotation, 30), out blockToReplaceRotation);
        GUI.Label(new Rect(contentX + 100, contentY, 50, buttonSize), "with");
        int.TryParse(GUI.TextField(new Rect(contentX + 150, contentY, 40, buttonSize), string.Empty + blockId, 30), out blockId);
        int.TryParse(GUI.TextField(new Rect(contentX + 200, contentY, 40, buttonSize), string.Empty + blockType, 30), out blockType);
        contentY += 25;
    }

    private void recreateFileList()
    {
        // Keeps the current selection across the rebuild; on the first open there is no list, so
        // null is passed.
        string selected = guiEntryList != null ? guiEntryList.Entry : null;
        // Lists .tts files under the Data/Prefabs game path.
        guiEntryList = new GUICompFileList(".tts", null, GamePaths.GetPath("Data/Prefabs"), new Rect(290, 15, 170, 510));
        guiEntryList.SelectEntry(selected);
    }

	public override void OnOpen()
	{
        // Rebuilding on every open picks up files saved since the last open.
        recreateFileList();
    }
}
