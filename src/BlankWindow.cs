using UnityEngine;

/// <summary>
/// A window that draws nothing.
/// </summary>
public class BlankWindow : BaseWindow
{
	public static string WindowName = "GUIWindowBlank";

	public BlankWindow() : base(new Rect(), false) { }
}
