/*
 * A holdable item that marks a block region with a translucent box and offers a toolbar sub-menu
 * to set, resize, move, rotate, clear and paste into that region. The first action release opens
 * the sub-menu. Later releases run the entry chosen by scroll wheel or shortkey; entries that are
 * edited rather than run toggle the toolbar's IsSelected flag instead. While that flag is set, the
 * scroll wheel changes size or position, and Update makes entry 0 follow the focused block. The
 * selectionPoint and selectionSize fields define SelectionStart and SelectionEnd, and each change
 * to them also moves or rescales the box. Awake must run first, since every path that shows,
 * moves, recolours or rescales the box uses it.
 */
using System;
using UnityEngine;

public class ItemOldSelectionTool : ItemOld{
	public Transform prefabSelectionBox;
	private Transform selectionBox;
    private bool subMenuActive;

    private GUICompToolbarSelectionTool toolbar;
	/// <summary>
	/// Public, so it can be assigned from outside; entry 2 pastes it at SelectionStart.
	/// </summary>
	public Prefab storage = new Prefab();

	private Vector3i selectionPoint;
	private bool selectionActive;
    private Vector3 selectionSize = new Vector3(1f, 1f, 1f);

	public ItemOldSelectionTool()
	{
	}

    private static Color colorSelected = new Color(1f, 0f, 0f, 0.5f);
    private static Color colorUnselected = new Color(0f, 0f, 1f, 0.5f);

	public override void Awake()
	{
		base.Awake();
        this.selectionBox = UnityEngine.Object.Instantiate(this.prefabSelectionBox, Vector3.zero, Quaternion.identity) as Transform;
        // The box is scaled 0.1 larger than the selection on each axis; ChangeSelectionSize and
        // SelectionSizeSet keep the same margin.
        this.selectionBox.transform.localScale = this.selectionSize + new Vector3(0.1f, 0.1f, 0.1f);
        this.selectionBox.renderer.material.color = ItemOldSelectionTool.colorUnselected;
        this.selectionBox.name = "SelectionBox";
        // Hidden at first, because selectionActive is false until an entry activates it.
        this.selectionBox.gameObject.SetActive(this.selectionActive);
	}

	public override void StartHolding()
	{
        this.subMenuActive = false;
        // A fresh toolbar on each pick-up resets the entry index and edit state. Update checks for
        // null because it can run before the first StartHolding.
        this.toolbar = new GUICompToolbarSelectionTool(this.gameManager);
        this.toolbar.IsSelected = false;
	}
		
	public override void StopHolding()
	{
	}
		
	public override void ExecuteActionReleased()
	{
        // The first release only opens the menu at entry 0, centred horizontally (screen 1920,
        // toolbar 400 gives x = 760), and runs no entry.
        if (!this.subMenuActive)
        {
            this.subMenuActive = true;
            this.toolbar.selectedIndex = 0;
            this.toolbar.SetPosition((Screen.width - (int)this.toolbar.rect.width) / 2, Screen.height - Constants.cPosInventoryYSub - 98);
            return;
        }
        // Entries 1, 2, 9, 10 and 12 act at once. Every other index (0, 3 to 8, 11) falls to
        // default, which shows the box and toggles edit mode.
        switch (this.toolbar.selectedIndex)
        {
            case 1:
                this.gameManager.windowManager.SwitchVisible(DynamicPrefabMenuWindow.WindowId);
                break;
            case 2:
                if (this.storage != null && this.SelectionActive)
                {
                    this.storage.CopyIntoWorld(this.gameManager, this.SelectionStart);
                    // Pasting hides the selection box afterwards.
                    this.SelectionActive = false;
                }
                break;
            case 9:
                this.RotateSelection(true);
                break;
            case 10:
                this.RotateSelection(false);
                break;
            case 12:
                this.SelectionActive = false;
                // Clearing also resets the size to one block per axis.
                this.SelectionSizeSet(Vector3.one);
                break;
            default:
                this.SelectionActive = true;
                this.toolbar.IsSelected = !this.toolbar.IsSelected;
                // Red while the entry is being edited, blue otherwise.
                this.selectionBox.renderer.material.color = ((!this.toolbar.IsSelected) ? ItemOldSelectionTool.colorUnselected : ItemOldSelectionTool.colorSelected);
                break;
        }
	}

	public override void ExecuteAlternativeActionReleased()
	{
        this.CloseSubMenu();
	}

	public override bool ConsumeScrollWheel(float _scrollWheelInput)
	{
        if (!this.subMenuActive)
        {
            return false;
        }
        // Mathf.Sign gives 1 for zero or positive input, so step is always +1 or -1.
        int step = (int)Mathf.Sign(_scrollWheelInput);
        if (!this.toolbar.IsSelected)
        {
            // A positive scroll lowers the index, and the index wraps: from 0 it goes to
            // numEntries - 1, and past the end it goes back to 0.
            this.toolbar.selectedIndex -= step;
            if (this.toolbar.selectedIndex < 0)
            {
                this.toolbar.selectedIndex = this.toolbar.numEntries - 1;
            }
            else if (this.toolbar.selectedIndex >= this.toolbar.numEntries)
            {
                this.toolbar.selectedIndex = 0;
            }
            return true;
        }
        switch (this.toolbar.selectedIndex)
        {
            case 3:
                // Height changes by one per notch, since the selection grows only upward from
                // selectionPoint.y.
                this.ChangeSelectionSize(new Vector3(0f, step, 0f));
                break;
            case 4:
                // Width and depth change by two per notch, so from 1 they stay odd (1, 3, 5). A
                // shrink below 1 is clamped back to 1.
                this.ChangeSelectionSize(new Vector3(step * 2, 0f, 0f));
                break;
            case 5:
                this.ChangeSelectionSize(new Vector3(0f, 0f, step * 2));
                break;
            case 6:
                this.MoveSelection(new Vector3(0f, step, 0f));
                break;
            case 7:
                this.MoveSelection(new Vector3(step, 0f, 0f));
                break;
            case 8:
                this.MoveSelection(new Vector3(0f, 0f, step));
                break;
            default:
                break;
        }
        return true;
	}

	public override int ConsumeShortkey(int _iShortkey)
	{
        if (!this.subMenuActive)
        {
            return _iShortkey;
        }
        // Keys 0 to 9 pick that entry and run it as an action release would. Any key is swallowed
        // (-1) while the menu is open, even one outside that range.
        if (_iShortkey >= 0 && _iShortkey <= 9)
        {
            this.toolbar.selectedIndex = _iShortkey;
            this.ExecuteActionReleased();
        }
        return -1;
	}

    private void CloseSubMenu()
    {
        this.subMenuActive = false;
        this.toolbar.IsSelected = false;
        this.selectionBox.renderer.material.color = ItemOldSelectionTool.colorUnselected;
    }

	/// <summary>
	/// While "Set Selection" is edited, the selection point follows the block looked at.
	/// </summary>
	public override void Update()
	{
        // A focused position of zero is taken to mean nothing is focused, so the point is not
        // moved then.
        if (this.toolbar != null && this.toolbar.IsSelected && this.toolbar.selectedIndex == 0 && this.lastFocusedBlockPos != Vector3i.zero)
        {
            this.SelectionStart = this.lastFocusedBlockPos;
        }
	}
		
	public override void OnHUD(int _x, int _y)
	{
        if (this.subMenuActive)
        {
            this.toolbar.OnGUI();
            string str = string.Empty;
            // While browsing, the label names the entry; while editing, it gives a hint on how to
            // change the value.
            if (!this.toolbar.IsSelected)
            {
                switch (this.toolbar.selectedIndex)
                {
                    case 0:
                        str = "Set Selection";
                        break;
                    case 1:
                        str = "Menu";
                        break;
                    case 2:
                        str = "Paste";
                        break;
                    case 3:
                        str = "Scale Y";
                        break;
                    case 4:
                        str = "Scale X";
                        break;
                    case 5:
                        str = "Scale Z";
                        break;
                    case 6:
                        str = "Pos Y";
                        break;
                    case 7:
                        str = "Pos X";
                        break;
                    case 8:
                        str = "Pos Z";
                        break;
                    case 9:
                        str = "Rotate Left";
                        break;
                    case 10:
                        str = "Rotate Right";
                        break;
                    case 11:
                        str = "Select Area";
                        break;
                    case 12:
                        str = "Clr Selection";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (this.toolbar.selectedIndex)
                {
                    case 0:
                        str = "Point to dest";
                        break;
                    default:
                        str = "ScrollWheel to change";
                        break;
                }
            }
            GUI.Box(new Rect(_x, _y - 30,150f, 22f), string.Empty);
            GUIInGame.guiStyleUI.normal.textColor = Color.white;
            GUI.Label(new Rect(_x + 10, _y - 27, 150f, 22f), str, GUIInGame.guiStyleUI);
        }
	}

	public override bool OwnSubMenuActive()
	{
        return this.subMenuActive;
	}

	public override bool isHoldable()
	{
        return true;
	}

	public bool SelectionActive
	{
		get
		{
            return this.selectionActive;
		}
        set
        {
            // The box's active state is touched only when the value actually changes.
            if (this.selectionActive != value)
            {
                this.selectionActive = value;
                this.selectionBox.gameObject.SetActive(this.selectionActive);
            }
        }
    }

	public Vector3i SelectionPoint
	{
		get
		{
            return this.selectionPoint;
		}
	}

	public Vector3i SelectionStart
	{
		get
		{
            // The setter stores the centre point itself, while the getter returns it shifted by
            // half the X and Z size. A read after a write therefore differs from the written value
            // whenever that shift is non-zero.
            return this.selectionPoint - new Vector3i(this.selectionSize.x / 2f, 0f, this.selectionSize.z / 2f);
		}
		set
		{
            this.selectionPoint = value;
            // The box is drawn offset from the block corner by half a block in X and Z and 0.05
            // lower.
            this.selectionBox.position = this.selectionPoint.ToVector3() + new Vector3(0.5f, -0.05f, 0.5f);
		}
	}

	public Vector3i SelectionEnd
	{
		get
		{
            // The top layer is selectionPoint.y + size.y - 1; for example, a height of 4 spans the
            // point's layer and three above it.
            return this.selectionPoint + new Vector3i(this.selectionSize.x / 2f, this.selectionSize.y - 1f, this.selectionSize.z / 2f);
		}
	}

    private void ChangeSelectionSize(Vector3 _delta)
    {
        this.selectionSize += _delta;
        // Each axis is clamped to at least one block.
        if (this.selectionSize.x < 1f)
        {
            this.selectionSize.x = 1f;
        }
        if (this.selectionSize.y < 1f)
        {
            this.selectionSize.y = 1f;
        }
        if (this.selectionSize.z < 1f)
        {
            this.selectionSize.z = 1f;
        }
        this.selectionBox.transform.localScale = this.selectionSize + new Vector3(0.1f, 0.1f, 0.1f);
    }

	public void SelectionSizeSet(Vector3 _scale)
	{
        this.selectionSize = _scale;
        if (this.selectionSize.x < 1f)
        {
            this.selectionSize.x = 1f;
        }
        if (this.selectionSize.y < 1f)
        {
            this.selectionSize.y = 1f;
        }
        if (this.selectionSize.z < 1f)
        {
            this.selectionSize.z = 1f;
        }
        this.selectionBox.transform.localScale = this.selectionSize + new Vector3(0.1f, 0.1f, 0.1f);
	}

    private void MoveSelection(Vector3 _delta)
    {
        this.selectionPoint += new Vector3i(_delta);
        this.selectionBox.position = this.selectionPoint.ToVector3() + new Vector3(0.5f, -0.05f, 0.5f);
    }

    private void RotateSelection(bool _bLeft)
    {
        // A single block gains nothing from rotation, so nothing is done.
        if (this.selectionSize.x == 1f && this.selectionSize.y == 1f && this.selectionSize.z == 1f)
        {
            return;
        }
        // Steps in order: copy the region, clear it by pasting an all-air prefab of the same size,
        // rotate the copy, then resize the box to the rotated size and paste. The clearing must
        // come before the resize, because SelectionStart depends on the size; the rotated copy is
        // then pasted at the start computed from the new size.
        Prefab prefab = BlockTools.CopyIntoStorage(this.gameManager, this.SelectionStart, this.SelectionEnd);
        Prefab airPrefab = new Prefab(prefab.size);
        airPrefab.bCopyAirBlocks = true;
        airPrefab.CopyIntoWorld(this.gameManager, this.SelectionStart);
        prefab.RotateY(_bLeft);
        this.SelectionSizeSet(prefab.size.ToVector3());
        prefab.CopyIntoWorld(this.gameManager, this.SelectionStart);
    }
}
