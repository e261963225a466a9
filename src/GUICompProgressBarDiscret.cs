using UnityEngine;

/// <summary>
/// A bar of single icons in a row, such as a gun's bullets: of its items, the first ones are full
/// and drawn with the full texture, the others with the empty texture when the empty ones are
/// shown.
/// </summary>
public class GUICompProgressBarDiscret : GUIComp
{
	private int numItems;

	private int itemsFull;

	private bool bShowEmpty;

	private Texture2D textureFull;

	private Texture2D textureEmpty;

	public GUICompProgressBarDiscret(int _numItems, int _x, int _y, bool _bShowEmpty, Texture2D _textureFull, Texture2D _textureEmpty)
	{
		this.numItems = _numItems;
		this.bShowEmpty = _bShowEmpty;
		this.textureFull = _textureFull;
		this.textureEmpty = _textureEmpty;
		this.rect = new Rect(_x, _y, _numItems * _textureFull.width, _textureFull.height);
	}

	public void SetItemsFull(int _itemsFull)
	{
		this.itemsFull = _itemsFull;
	}

	public override void OnGUI()
	{
		if (!Event.current.type.Equals(EventType.Repaint))
		{
			return;
		}
		for (int i = 0; i < this.numItems; i++)
		{
			Texture2D texture = i < this.itemsFull ? this.textureFull : this.textureEmpty;
			if (i < this.itemsFull || this.bShowEmpty)
			{
				GUI.DrawTexture(new Rect(this.rect.x + i * this.textureFull.width, this.rect.y, texture.width, texture.height), texture);
			}
		}
	}
}
