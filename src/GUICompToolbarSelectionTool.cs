/*
 * Toolbar of 13 selection-tool slots with no background, so the base class draws a plain box 493
 * pixels wide. Each slot shows a box and a 32-pixel icon loaded from Icons in fixed order. The
 * highlighted slot is the public selectedIndex, starting at 0.
 */
using UnityEngine;

public class GUICompToolbarSelectionTool : GUICompToolbar
{
	private const int cMaxEntries = 13;
	
	public int selectedIndex;

	private GameManager gm;
	
	private Texture2D[] icons = new Texture2D[cMaxEntries];

	public GUICompToolbarSelectionTool( GameManager _gm ) : base( cMaxEntries,0,0,null )
	{
		this.gm = _gm;
		
		this.selectedIndex = 0;
		
		int i = 0;
		// Load order fixes slot meaning: icon n is drawn in slot n, so inserting one shifts every
		// later slot.
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Set", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Menu", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Paste", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_MY", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_MX", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_MZ", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_PY", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_PX", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_PZ", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Rotate_L", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Rotate_R", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_SetEnd", typeof(Texture2D));
		this.icons[i++] = (Texture2D)Resources.Load("Icons/SelectionTool_Clr", typeof(Texture2D));
	}
	
	protected override void drawEntry(int _idx, int _x, int _y)
	{
		GUI.Box(new Rect(_x-2, _y+14, 36, 34),"");
		// The index check bounds the icon array; the box is drawn for every event, the icon only
		// on repaint.
		if(_idx >= 0 && _idx < this.icons.Length && Event.current.type.Equals( EventType.Repaint ))
		{
			Graphics.DrawTexture(new Rect(_x, _y+16, 32, 32), this.icons[_idx]);
		}
	}
	
	protected override int getSelectedItem()
	{
		return this.selectedIndex;
	}
}
