/*
 * Draws the last text handed to SetText as a single label, set in 20 pixels from the top and left
 * after the base window's own drawing.
 */
using UnityEngine;

/// <summary>
/// Shows the progress text of a level load.
/// </summary>
public class LoadingWindow : BaseWindow
{
	public static string WindowName = "GUIWindowLoading";

	/// <summary>
	/// Empty until SetText is first called, so the label starts blank.
	/// </summary>
	private string text = string.Empty;

	public LoadingWindow() : base(300, 60, true) { }

	public void SetText(string _text)
	{
		text = _text;
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.Space(20f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(20f);
		GUILayout.Label(text);
		GUILayout.EndHorizontal();
	}
}
