/*
 * Three buttons route between menus. Server opens GameWindow, Client opens ServerWindow and Back
 * opens the title menu; each one closes this window first.
 */
using UnityEngine;

public class MenuWindow : BaseWindow
{
	public static string WindowName = "GUIWindowMPChoose";

	public MenuWindow() : base(300, 300, false) { }

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);

		int y = 10;
		int width = 200;
		int height = 30;
		// Each button is 200 wide and centered, and each step adds 40 to y. Example: on an
		// 800-wide screen, x is (800 - 200) / 2 = 300.
		if (DrawButton(new Rect((ScreenInfo.width - width) / 2f, y, width, height), "Server"))
		{
			WindowManager.Close(this);
			WindowManager.Open(GameWindow.WindowName, false);
		}
		y += 40;
		if (DrawButton(new Rect((ScreenInfo.width - width) / 2f, y, width, height), "Client"))
		{
			WindowManager.Close(this);
			WindowManager.Open(ServerWindow.WindowName, false);
		}
		y += 40;
		if (DrawButton(new Rect((ScreenInfo.width - width) / 2f, y, width, height), "Back"))
		{
			WindowManager.Close(this);
			WindowManager.Open(EnumNGUIWindow.TitleMenu.ToString());
		}
	}
}
