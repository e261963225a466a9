/*
 * Turns a held block item into an in-world editor. It keeps a box selection whose corners follow
 * the focused block, and keyboard commands grow, shrink, walk, clear, copy, cut and paste that
 * selection, rotate single blocks, and step through undo and redo. The selection corners, the
 * lock-move flag and the visible box are static, so every instance of this class shares one
 * selection and one box. Each key path in CheckKeys ends either in the selection properties, whose
 * setters resize and recolour the box, or in block writes. Only writes made through SetNewBlock
 * are recorded for undo, and DoUndo and DoRedo move entries between the two capped lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ItemOldBlock: ItemOld
{
	/// <summary>
	/// Caps both the undo list and the redo list. Once a list passes this count its oldest entry is
	/// dropped, so at most 100 steps can be reversed.
	/// </summary>
	private const int maxNumEntriesForUndo = 100;

    public Transform    prefabSelectionBox;
    public Material     material;

	private MeshFilter					meshFilter;
	private MeshRenderer				meshRenderer;
	private bool						bHolding = false;
	private DateTime					dtSelectionBoxUpdate;
    /// <summary>
    /// Each entry holds a position and the block value that stood there before the change. The
    /// newest entry is at the end, and that is the one DoUndo takes.
    /// </summary>
    private List<BlockPosType>			listUndo = new List<BlockPosType>();
	/// <summary>
	/// Filled only by DoUndo, with the value present before undoing. Any new edit through
	/// SetNewBlock empties it, so redo is only possible directly after undo.
	/// </summary>
	private List<BlockPosType>			listRedo = new List<BlockPosType>();
	protected int						updateCounter;
	/// <summary>
	/// Clipboard filled by the Y key and by cut, and pasted by V. It persists across selections for
	/// the life of this item.
	/// </summary>
	private Prefab                      prefabCopied = new Prefab();

	private GameObject									blockModelObj;
    private bool                                        bFocusBlockPosChanged;
    /// <summary>
    /// While this is false, CheckKeys resets the focus-change flag and the last clicked position on
    /// every call.
    /// </summary>
    private bool                                        bActionModeBlockActivationActivated;
    private Vector3i                                    lastFocusedBlockClicked = Vector3i.zero;
    private static Color                                selectionBoxColor = new Color(1, 0, 0, 0.5f);
    private static Color                                selectionBoxColor2 = new Color(0, 0, 1, 0.5f);
    /// <summary>
    /// Static and created once in Awake, so every block item reuses the same box object. The
    /// selection properties and StartHolding/StopHolding drive its visibility and colour.
    /// </summary>
    private static Transform                            mySelectionBox;
    /// <summary>
    /// The two corners are stored as given and may be in any order. Code that needs the lowest
    /// corner takes per-axis minimums itself.
    /// </summary>
    private static Vector3i                             startSelectionPoint;
    private static Vector3i                             endSelectionPoint;
    private static bool                                 bSelectionActive;
    private static bool                                 bLockMove;
    private bool                                        kb_shift;

    public override void Awake()
	{
		base.Awake();
        if (mySelectionBox == null)
        {
            // The null check means only the first instance to wake creates the box; later
            // instances reuse it. The box starts hidden and in the unlocked colour.
            mySelectionBox = (Transform)Transform.Instantiate(prefabSelectionBox, Vector3.zero, Quaternion.identity);
            mySelectionBox.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            mySelectionBox.renderer.material.color = selectionBoxColor2;
            mySelectionBox.name = "SelectionBox";
            mySelectionBox.gameObject.SetActive(false);
        }
	}

    public override void Update()
    {

    }

    public override void CheckKeys()
    {
        // Holding Left Shift anchors the selection at the focused block on the first frame, then
        // drags the end point each frame after.
        kb_shift = Input.GetKey(KeyCode.LeftShift);
        if (kb_shift && !SelectionActive)
        {
            SelectionStart = lastFocusedBlockPos;
            SelectionEnd = lastFocusedBlockPos;
            SelectionActive = true;
        }
        else if (kb_shift && SelectionActive)
        {
            SelectionEnd = lastFocusedBlockPos;
        }
        if (SelectionActive)
        {
            //page, home/end and insert/delete keys
            if (!SelectionLockMove)
            {
                // Each grow key moves whichever corner is higher on its axis up by one, and the
                // start corner on a tie. Each shrink key moves that higher corner down by one.
                // Example on x: with start 5 and end 7, Home makes end 8 and End makes end 6; with
                // both at 5, Home moves start to 6.
                if (Input.GetKeyDown(KeyCode.PageUp))
                {
                    if (SelectionEnd.y > SelectionStart.y)
                    {
                        SelectionEnd = new Vector3i(SelectionEnd.x, SelectionEnd.y + 1, SelectionEnd.z);
                    }
                    else
                    {
                        SelectionStart = new Vector3i(SelectionStart.x, SelectionStart.y + 1, SelectionStart.z);
                    }
                }
                if (Input.GetKeyDown(KeyCode.PageDown))
                {
                    // A selection one block thick on this axis is not shrunk, so the extent cannot
                    // go below zero.
                    if (Mathf.Abs(SelectionEnd.y - SelectionStart.y) > 0)
                    {
                        if (SelectionEnd.y > SelectionStart.y)
                        {
                            SelectionEnd = new Vector3i(SelectionEnd.x, SelectionEnd.y - 1, SelectionEnd.z);
                        }
                        else
                        {
                            SelectionStart = new Vector3i(SelectionStart.x, SelectionStart.y - 1, SelectionStart.z);
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Home))
                {
                    if (SelectionEnd.x > SelectionStart.x)
                    {
                        SelectionEnd = new Vector3i(SelectionEnd.x + 1, SelectionEnd.y, SelectionEnd.z);
                    }
                    else
                    {
                        SelectionStart = new Vector3i(SelectionStart.x + 1, SelectionStart.y, SelectionStart.z);
                    }
                }
                if (Input.GetKeyDown(KeyCode.End))
                {
                    if (Mathf.Abs(SelectionEnd.x - SelectionStart.x) > 0)
                    {
                        if (SelectionEnd.x > SelectionStart.x)
                        {
                            SelectionEnd = new Vector3i(SelectionEnd.x - 1, SelectionEnd.y, SelectionEnd.z);
                        }
                        else
                        {
                            SelectionStart = new Vector3i(SelectionStart.x - 1, SelectionStart.y, SelectionStart.z);
                        }
                    }
                }
                if (Input.GetKeyDown(KeyCode.Insert))
                {
                    if (SelectionEnd.z > SelectionStart.z)
                    {
                        SelectionEnd = new Vector3i(SelectionEnd.x, SelectionEnd.y, SelectionEnd.z + 1);
                    }
                    else
                    {
                        SelectionStart = new Vector3i(SelectionStart.x, SelectionStart.y, SelectionStart.z + 1);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Delete))
                {
                    if (Mathf.Abs(SelectionEnd.z - SelectionStart.z) > 0)
                    {
                        if (SelectionEnd.z > SelectionStart.z)
                        {
                            SelectionEnd = new Vector3i(SelectionEnd.x, SelectionEnd.y, SelectionEnd.z - 1);
                        }
                        else
                        {
                            SelectionStart = new Vector3i(SelectionStart.x, SelectionStart.y, SelectionStart.z - 1);
                        }
                    }
                }
            }


            //numpad
            if (Input.GetKeyDown(KeyCode.Keypad2))
            {
                // The numpad walks the selection one block at a time. Keys 8 and 2 move along the
                // player's facing and 6 and 4 along the player's right, each snapped to a
                // horizontal axis; 7 and 1 move straight up and down.
                WalkSelectDirection(-1 * Vector3ToVector3iAbs(gameManager.ss.myEntityPlayerMP.transform.forward));
            }
            if (Input.GetKeyDown(KeyCode.Keypad8))
            {
                WalkSelectDirection(Vector3ToVector3iAbs(gameManager.ss.myEntityPlayerMP.transform.forward));
            }
            if (Input.GetKeyDown(KeyCode.Keypad4))
            {
                WalkSelectDirection(-1 * Vector3ToVector3iAbs(gameManager.ss.myEntityPlayerMP.transform.right));
            }
            if (Input.GetKeyDown(KeyCode.Keypad6))
            {
                WalkSelectDirection(Vector3ToVector3iAbs(gameManager.ss.myEntityPlayerMP.transform.right));
            }
            if (Input.GetKeyDown(KeyCode.Keypad7))
            {
                WalkSelectDirection(new Vector3i(0, 1, 0));
            }
            if (Input.GetKeyDown(KeyCode.Keypad1))
            {
                WalkSelectDirection(new Vector3i(0, -1, 0));
            }
            if (Input.GetKeyDown(KeyCode.J))
            {
                // Fills the box between the start corner (SelectionPoint returns it) and the end
                // corner with air. The fill goes straight to BlockTools and is not recorded for
                // undo.
                BlockTools.Cube(gameManager, SelectionPoint, SelectionEnd, BlockValue.Air, 0);
            }
        }
        if (SelectionActive)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                // E toggles carrying the selected content with the box, and the setter recolours
                // the box.
                SelectionLockMove = !SelectionLockMove;
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.X))
        {
            if (SelectionActive)
            {
                CutSelectionToClipboard();
            }
            else 
            {
                if (lastFocusedBlockPos != Vector3i.zero)
                {
                    // With no selection, Ctrl+X rotates the focused block's meta through its
                    // shape, but only for shapes that are part of a larger prefab.
                    if (Block.Blocks[gameManager.World.GetBlock(lastFocusedBlockPos).Type].Shape.Prefab_IsPartOfLargerPrefab)
                    {
                        BlockValue bv = gameManager.World.GetBlock(lastFocusedBlockPos);
                        bv.Meta = Block.Blocks[bv.Type].Shape.Rotate(bv.Meta);
                        // The write goes through SetNewBlock, so the rotation can be undone.
                        SetNewBlock(lastFocusedBlockPos, bv);
                    }
                }
            }
        }
        if (!bActionModeBlockActivationActivated)
        {
            bFocusBlockPosChanged = false;
            lastFocusedBlockClicked = Vector3i.zero;
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            DoUndo();
        }
        else if (Input.GetKeyDown(KeyCode.I))
        {
            DoRedo();
        }
        
        // Y copies between the current corners even when no selection is active. V pastes with air
        // included, placing the clipboard's lowest corner at the selection's per-axis minimum, or
        // at the focused block when there is no selection.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            CopyPrefabFromWorld(prefabCopied);
        }
        else if (Input.GetKeyDown(KeyCode.V))
        {
            if (SelectionActive)
            {
                CopyPrefabToWorld(new Vector3i(Math.Min(SelectionStart.x, SelectionEnd.x), Math.Min(SelectionStart.y, SelectionEnd.y), Math.Min(SelectionStart.z, SelectionEnd.z)), prefabCopied, false);
            }
            else
            {
                CopyPrefabToWorld(lastFocusedBlockPos, prefabCopied, false);
            }
        }

        // Vector3i.zero is treated as having no focused block, as in the other focus checks of
        // this class.
        if (lastFocusedBlockPos != Vector3i.zero)
        {
            if (Input.GetKeyDown(KeyCode.KeypadMinus) && Input.GetKey(KeyCode.LeftControl))
            {
                //rotate Y
                BlockValue bv = gameManager.World.GetBlock(lastFocusedBlockPos);
                // Masking with 3 cycles the rotation through 0, 1, 2, 3 and back to 0. From 3: 3 +
                // 1 = 4, and 4 & 3 = 0.
                bv.Rotation = (byte)((bv.Rotation + 1) & 3);
                SetNewBlock(lastFocusedBlockPos, bv);
            }
        }
    }

    private void FillSelection(ItemValue _itemValue)
    {
        BlockTools.Cube(gameManager, startSelectionPoint, endSelectionPoint, _itemValue.ToBlockValue(), 0);
    }

    /// <summary>
    /// Snaps a direction to a signed unit step along x or z, whichever has the larger magnitude;
    /// ties go to z and y is ignored. Example: (0.3, 0.8, -0.9) gives (0, 0, -1). A vector with no
    /// x or z gives (0, 0, 1), because Mathf.Sign of zero is 1.
    /// </summary>
    private Vector3i Vector3ToVector3iAbs(Vector3 _direction)
    {
        Vector3i result = Vector3i.zero;
        if (Math.Abs(_direction.x) > Math.Abs(_direction.z))
        {
            result = new Vector3i(Mathf.Sign(_direction.x), 0f, 0f);
        }
        else
        {
            result = new Vector3i(0f, 0f, Mathf.Sign(_direction.z));
        }
        return result;
    }

    public override void ExecuteAction()
    {
        // Clears the focused block only when the focus-change flag is set. With shift up, any
        // selection is dropped and both corners collapse onto the focused block, which leaves the
        // box one block in size.
        if (bFocusBlockPosChanged && lastFocusedBlockPos != Vector3i.zero)
        {
            SetNewBlock(lastFocusedBlockPos, BlockValue.Air);
        }
        if (!kb_shift)
        {
            SelectionActive = false;
            SelectionStart = lastFocusedBlockPos;
            SelectionEnd = lastFocusedBlockPos;
        }
    }

    public override void ExecuteActionReleased()
    {
        if (!kb_shift)
        {
            SelectionActive = false;
            SelectionStart = lastFocusedBlockPos;
            SelectionEnd = lastFocusedBlockPos;
        }
        // On release, a flammable block item moves into the armor slot if that slot is empty, and
        // a transparent one into the back slot if that slot is empty. Each of these moves takes
        // one from the held stack. Otherwise the focused block is set to air through SetNewBlock.
        if (Block.IsFlammable(data.itemValue.type) && entity.inventory.itemArmor.IsEmpty())
        {
            entity.inventory.itemArmor = data;
            entity.inventory.DecHoldingItem(1);
            entity.RightArmAnimationUse = true;
            gameManager.PlaySoundAtEntity(entity.EntityId, EnumAudioClip.ArmorTaken, false);
        }
        else if (Block.IsTransparent(data.itemValue.type) && entity.inventory.itemOnBack.IsEmpty())
        {
            entity.inventory.itemOnBack = data;
            entity.inventory.DecHoldingItem(1);
            entity.RightArmAnimationUse = true;
            gameManager.PlaySoundAtEntity(entity.EntityId, EnumAudioClip.ArmorTaken, false);
        }
        else if (!bFocusBlockPosChanged && lastFocusedBlockPos != Vector3i.zero)
        {
            SetNewBlock(lastFocusedBlockPos, BlockValue.Air);
        }
    }

    public override void ExecuteAlternativeAction()
    {
    }

    /// <summary>
    /// The selection goes to the copy and is cleared.
    /// </summary>
    private void CutSelectionToClipboard()
    {
        // The copy uses the normalized corners. The air fill is not recorded for undo, so a cut
        // can only be reversed by pasting it back.
        CopyPrefabFromWorld(prefabCopied);
        BlockTools.Cube(gameManager, SelectionStart, SelectionEnd, BlockValue.Air, 0);
    }

    /// <summary>
    /// With lock-move on, the selected blocks are lifted into a temporary prefab, their old place
    /// is filled with air, and the prefab is pasted one step on with air skipped. Blocks already at
    /// the destination therefore survive wherever the carried content is empty. The paste goes
    /// through SetNewBlock and can be undone; the lift cannot.
    /// </summary>
    private void WalkSelectDirection(Vector3i _direction)
    {
        Prefab prefab = null;
        Vector3i prefabPos = Vector3i.zero;
        if (SelectionLockMove)
        {
            prefab = new Prefab();
            prefabPos = CopyPrefabFromWorld(prefab);
            BlockTools.Cube(gameManager, SelectionStart, SelectionEnd, BlockValue.Air, 0);
        }
        SelectionStart += _direction;
        SelectionEnd += _direction;
        if (SelectionLockMove)
        {
            CopyPrefabToWorld(prefabPos + _direction, prefab, true);
        }
    }

    //selection
    #region Properties
    
    public bool SelectionActive
    {
        get
        {
            return bSelectionActive;
        }
        set
        {
            // Acts only on a real change. Turning the selection off also clears lock-move, so a
            // new selection always starts unlocked. The box shows selectionBoxColor (red) when
            // locked and selectionBoxColor2 (blue) otherwise.
            if (bSelectionActive != value)
            {
                bSelectionActive = value;
                mySelectionBox.gameObject.SetActive(bSelectionActive);
                if (!bSelectionActive)
                {
                    SelectionLockMove = false;
                }
                mySelectionBox.renderer.material.color = SelectionLockMove ? selectionBoxColor : selectionBoxColor2;
            }
        }
    }

    public bool SelectionLockMove
    {
        get
        {
            return bLockMove;
        }
        set
        {
            if (bLockMove != value)
            {
                bLockMove = value;
                mySelectionBox.gameObject.SetActive(bSelectionActive);
                mySelectionBox.renderer.material.color = SelectionLockMove ? selectionBoxColor : selectionBoxColor2;
            }
        }
    }

    /// <summary>
    /// Returns the same corner as the SelectionStart getter, read-only.
    /// </summary>
    public Vector3i SelectionPoint
    {
        get
        {
            return startSelectionPoint;
        }
    }

    /// <summary>
    /// Every write to either corner rebuilds the box's scale and position.
    /// </summary>
    public Vector3i SelectionStart
    {
        get
        {
            return startSelectionPoint;
        }
        set
        {
            startSelectionPoint = value;
            setSelectionBoxTransform();
        }
    }

    public Vector3i SelectionEnd
    {
        get
        {
            return endSelectionPoint;
        }
        set
        {
            endSelectionPoint = value;
            setSelectionBoxTransform();
        }
    }

    /// <summary>
    /// The scale is the inclusive block extent plus 0.1. The box is centred on x and z, but sits at
    /// the minimum on y and is then lowered by 0.05. Example: start (2, 4, 0) and end (4, 4, 1)
    /// give dimensions (3, 1, 2), scale (3.1, 1.1, 2.1) and position (3.5, 3.95, 1).
    /// </summary>
    private void setSelectionBoxTransform()
    { 
        Vector3 selectDimensions = new Vector3(
            Mathf.Abs(startSelectionPoint.x - endSelectionPoint.x) + 1,
            Mathf.Abs(startSelectionPoint.y - endSelectionPoint.y) + 1,
            Mathf.Abs(startSelectionPoint.z - endSelectionPoint.z) + 1);
        mySelectionBox.transform.localScale = selectDimensions + new Vector3(0.1f, 0.1f, 0.1f);
        Vector3 selectPos = new Vector3(
            Mathf.Min(startSelectionPoint.x, endSelectionPoint.x) + selectDimensions.x / 2.0f,
            Mathf.Min(startSelectionPoint.y, endSelectionPoint.y),
            Mathf.Min(startSelectionPoint.z, endSelectionPoint.z) + selectDimensions.z / 2.0f);
        mySelectionBox.transform.position = selectPos + new Vector3(0.0f, -0.05f, 0.0f);
    }

    #endregion

    private byte GetDefaultColorLinkIfAvailable()
    {
        byte linkingId = 0; 
        return (linkingId);
    }
	
    //Note: Here we have a piece of aweful code, but until we dont have any better method to tell if a block is obstructed
    //by a mob or some physicy, this is a so called "acceptable" solution.
    private bool isBlockObstructed(Vector3i _pos, GameManager _gameManager)
    {
		Collider[] colliders = Physics.OverlapSphere(World.blockToTransformPos(_pos) + new Vector3(0f, 0.5f, 0f), 0.49f);
        foreach (Collider collider in colliders)
        {
            if (!collider.CompareTag("WorldMesh") && !collider.CompareTag("Item"))
            {
                return true;
            }
        }
        return false;
    }

    public override bool isHoldable()
    {
        // A block item whose value converts to air cannot be held.
        return !data.itemValue.ToBlockValue().Equals(BlockValue.Air);
	}
	
    public override void StartHolding()
    {
		// bHolding makes createHoldObject run once per instance. The shared box is shown on every
		// StartHolding and hidden by StopHolding.
		if (!bHolding)
		{
			createHoldObject (data.itemValue.ToBlockValue (), false);
			bHolding = true;
		}
        mySelectionBox.gameObject.SetActive(true);
    }

    public override void StopHolding()
	{
		entity.RightArmAnimationUse = false;
        mySelectionBox.gameObject.SetActive(false);
	}

    private void createHoldObject(BlockValue _blockValue, bool _bGhost)
	{
	}

    public override bool CanPlace()
    {
        return true;
    }

    // Set a new block in the world and put the previous block on the undo stack
    private bool SetNewBlock(Vector3i _blockPos, BlockValue _blockValue)
    {
        BlockValue oldBlockVal = gameManager.World.GetBlock(_blockPos);
		// Returns false and records nothing when the raw value is unchanged, so rewriting the same
		// block adds no undo entry.
		if (oldBlockVal.rawData == _blockValue.rawData)
		{
			return false;
		}

        // Undo stores the block value from before the change. The world write happens after the
        // record is made. A new edit leaves nothing to redo.
        listUndo.Add(new BlockPosType(_blockPos, oldBlockVal, true));
        // Trimming from the front keeps the newest 100 entries.
        if (listUndo.Count > maxNumEntriesForUndo) {
            listUndo.RemoveAt(0);
        }
        listRedo.Clear();
        gameManager.SetBlock(_blockPos, _blockValue, true);

        return true;
    }

    //Copy a prefab from the world
    private Vector3i CopyPrefabFromWorld(Prefab _prefab)
    {
        // Normalizes the corners to per-axis min and max, so the copy works whichever way the
        // selection was dragged. It returns the min corner, which WalkSelectDirection uses as the
        // paste anchor. Example: start (5, 2, 8) and end (3, 4, 8) copy the box from (3, 2, 8) to
        // (5, 4, 8).
        Vector3i startPos = new Vector3i(Math.Min(SelectionStart.x, SelectionEnd.x), Math.Min(SelectionStart.y, SelectionEnd.y), Math.Min(SelectionStart.z, SelectionEnd.z));
        Vector3i endPos = new Vector3i(Math.Max(SelectionStart.x, SelectionEnd.x), Math.Max(SelectionStart.y, SelectionEnd.y), Math.Max(SelectionStart.z, SelectionEnd.z));
        _prefab.CopyFromWorldWithEntities(gameManager.World, startPos, endPos, null);
        return (startPos);
    }

    /// <summary>
    /// Sets the prefab's blocks with _startPos as the lowest corner, each on the undo list; air is
    /// left out with _ignoreAir.
    /// </summary>
    private void CopyPrefabToWorld(Vector3i _startPos, Prefab _prefab, bool _ignoreAir)
    {
        for (int x = 0; x < _prefab.size.x; x++)
        {
            for (int y = 0; y < _prefab.size.y; y++)
            {
                for (int z = 0; z < _prefab.size.z; z++)
                {
                    BlockValue blockValue = _prefab.GetBlock(x, y, z);
                    // Type 0 counts as air here. With _ignoreAir false, every cell overwrites the
                    // world, air included. Each changed cell becomes its own undo entry, so a
                    // 5x5x5 paste that changes all 125 cells leaves only the last 100 undoable.
                    if (!_ignoreAir || blockValue.Type != 0)
                    {
                        SetNewBlock(_startPos + new Vector3i(x, y, z), blockValue);
                    }
                }
            }
        }
    }

    //Undo the previous action
    private void DoUndo()
    {
        // Takes the newest undo entry, pushes the block currently at that position onto the redo
        // list, then writes the stored old value back. The write calls gameManager.SetBlock
        // directly with false rather than going through SetNewBlock. Because of that, undo records
        // no new undo entry and does not clear the redo list.
        int size = listUndo.Count;
        if (size > 0)
        {
			BlockPosType entry = listUndo[size - 1]; 
            Vector3i pos = new Vector3i(entry.x, entry.y, entry.z);
			
            //Build the entry for the redo and add it to the list
			listRedo.Add(new BlockPosType(pos, gameManager.World.GetBlock(pos), true));
			if (listRedo.Count > maxNumEntriesForUndo) {
				listRedo.RemoveAt(0);
			}

            //Remove entry from list so it isnt stored in the undo action now
            gameManager.SetBlock(pos, entry.blockValue, false);
            listUndo.RemoveAt(listUndo.Count - 1);
        }
    }

    //Redo an undo action
    private void DoRedo()
    {
        // Mirrors DoUndo: the current value goes back onto the undo list, trimmed to the cap, and
        // the redo entry's value is written.
        int size = listRedo.Count;
        if (size > 0)
        {
			BlockPosType entry = listRedo[size - 1];

            Vector3i pos = new Vector3i(entry.x, entry.y, entry.z);
			
			//Build the entry for the undo and add it to the list
			listUndo.Add(new BlockPosType(pos, gameManager.World.GetBlock(pos), true));
			if (listUndo.Count > maxNumEntriesForUndo) {
				listUndo.RemoveAt(0);
			}
			
            //Remove entry from list so it isnt stored in the undo action now
            gameManager.SetBlock(pos, entry.blockValue, false);
            listRedo.RemoveAt(listRedo.Count - 1);
        }
    }
	
    public override RenderCubeType GetFocusType()
    {
        return RenderCubeType.FullBlockBothSides;
    }

    /// <summary>
    /// Always reports Vector3i.zero, the same value this class's focus checks treat as having no
    /// focused block.
    /// </summary>
    public override Vector3i GetFocusedBlock(bool _bAlternativePosition)
    {
        return Vector3i.zero;
    }
}
