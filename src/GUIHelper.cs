using UnityEngine;

/// <summary>
/// Drawing helpers for the GUI passes: a rectangle filled with a colour, with a one-pixel border
/// of another colour when asked.
/// </summary>
public class GUIHelper
{
	private static Texture2D white;

	public static void DrawFilledRect(Rect _rect, Color _color, bool _bBorder, Color _borderColor)
	{
		if (white == null)
		{
			white = new Texture2D(1, 1);
			white.SetPixel(0, 0, Color.white);
			white.Apply();
		}
		Color old = GUI.color;
		GUI.color = _color;
		GUI.DrawTexture(_rect, white);
		if (_bBorder)
		{
			GUI.color = _borderColor;
			GUI.DrawTexture(new Rect(_rect.x, _rect.y, _rect.width, 1f), white);
			GUI.DrawTexture(new Rect(_rect.x, _rect.yMax - 1f, _rect.width, 1f), white);
			GUI.DrawTexture(new Rect(_rect.x, _rect.y, 1f, _rect.height), white);
			GUI.DrawTexture(new Rect(_rect.xMax - 1f, _rect.y, 1f, _rect.height), white);
		}
		GUI.color = old;
	}
}
