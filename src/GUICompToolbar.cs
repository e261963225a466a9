/*
 * Draws a row of numEntries slots, 36 pixels apart, on a background texture or a plain box.
 * Subclasses supply slot contents through drawEntry and the highlighted slot through
 * getSelectedItem. That slot gets the selected texture under its contents when IsSelected is true,
 * or the focused texture over them when false; textures are drawn only on repaint events.
 */
using UnityEngine;

public class GUICompToolbar : GUIComp
{
	public const int WidthEntry = 36;
	public const int HeightToolbar = 54;

	public int numEntries;

	private Texture2D focusedItemTexture;

	private Texture2D selectedItemTexture;

	private Texture2D background;

	public bool IsSelected;

	public GUICompToolbar(int _numEntries, int _x, int _y, Texture2D _background)
	{
		this.background = _background;
		this.focusedItemTexture = (Texture2D)Resources.Load("Icons/InventoryFocusedItem", typeof(Texture2D));
		this.selectedItemTexture = (Texture2D)Resources.Load("Icons/InventorySelectedItem", typeof(Texture2D));
		// Without a background the width fits the slots plus 25 pixels, e.g. 13 entries give
		// 13*36+25 = 493; otherwise the background's width is used.
		this.rect = new Rect(_x, _y, _background == null ? _numEntries * WidthEntry + 25 : _background.width, HeightToolbar);
		this.numEntries = _numEntries;
	}

	protected virtual void drawEntry(int _idx, int _x, int _y)
	{
	}

	protected virtual int getSelectedItem()
	{
		return 0;
	}

	public override void OnGUI()
	{
		if (this.background != null)
		{
			if (Event.current.type.Equals(EventType.Repaint))
			{
				GUI.DrawTexture(new Rect(this.rect.x, this.rect.y, this.background.width, this.background.height), this.background);
			}
		}
		else
		{
			GUI.Box(this.rect, "");
		}

		int x = (int)this.rect.x + 16;
		int y = (int)this.rect.y + 2;
		for (int i = 0; i < this.numEntries; i++)
		{
			if (i < 10)
			{
				// Only the first ten slots get labels, 1 to 9 and then 0 for index 9.
				GUI.Label(new Rect(x + 12, y - 2, 17, 20), i != 9 ? (i + 1).ToString() : "0", GUIWindowManager.DefaultGUIStyle);
			}
			if (i == getSelectedItem() && this.IsSelected && Event.current.type.Equals(EventType.Repaint))
			{
				GUI.DrawTexture(new Rect(x - 2, y + 13, 36, 36), this.selectedItemTexture);
			}
			drawEntry(i, x, y);
			if (i == getSelectedItem() && !this.IsSelected && Event.current.type.Equals(EventType.Repaint))
			{
				GUI.DrawTexture(new Rect(x - 2, y + 13, 36, 36), this.focusedItemTexture);
			}
			x += WidthEntry;
		}
	}
}
