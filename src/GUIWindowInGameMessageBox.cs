/*
 * Shows a 480-by-120 box that stacks a names label, a message label and an Ok button, each inset
 * 20 pixels per side. Pressing Ok closes the box, then notifies the optional callback.
 */
using UnityEngine;

public class GUIWindowInGameMessageBox : GUIWindow
{
	public static string WindowId = nameof(GUIWindowInGameMessageBox);

	private IGUIWindowMessageBoxCallback Callback;

	public string Message = string.Empty;
	public string Names = string.Empty;

	public GUIWindowInGameMessageBox(IGUIWindowMessageBoxCallback _callback) : base(WindowId, 480, 120, true)
	{
		Callback = _callback;
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.BeginVertical();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		// The width subtracts 40 for the 20-pixel left space plus an equal right margin, so a
		// 480-wide box gives a 440-pixel label.
		GUILayout.Label(Names, GUILayout.Width(Bounds.width - 40f));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label(Message, GUILayout.Width(Bounds.width - 40f));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		if (DrawLayoutButton("Ok", GUILayout.Width(Bounds.width - 40f)))
		{
			// The close request comes before the callback, and with no callback the box simply
			// closes.
			WindowManager.Close(this);
			if (Callback != null)
			{
				Callback.GUIWindowMessageBox_OnOkPressed();
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
