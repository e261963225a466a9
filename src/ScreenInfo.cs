using UnityEngine;

/// <summary>
/// The size of the screen the GUI is laid out on.
/// </summary>
public class ScreenInfo
{
	public static int width { get { return Screen.width; } }
}
