/// <summary>
/// A full-screen background.
/// </summary>
public class SplashWindow : BaseWindow
{
	public static string WindowName = "GUIWindowSplash";

	public SplashWindow() : base(ScreenInfo.width, UnityEngine.Screen.height, true) { }
}
