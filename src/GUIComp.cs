using UnityEngine;

/// <summary>
/// A part of a window, drawn at rect or in the window's layout.
/// </summary>
public class GUIComp
{
	public Rect rect;

	public virtual void OnGUI()
	{
	}

	public virtual void OnGUILayout()
	{
	}

	public void SetPosition(int _x, int _y)
	{
		rect = new Rect(_x, _y, rect.width, rect.height);
	}
}
