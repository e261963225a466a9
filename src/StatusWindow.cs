using UnityEngine;

/// <summary>
/// A small empty box at the top of the screen.
/// </summary>
public class StatusWindow : BaseWindow
{
	public static string WindowName = "GUIWindowStatus";

	public StatusWindow() : base(new Rect((ScreenInfo.width - 300) / 2f, 10f, 300f, 30f), true) { }
}
