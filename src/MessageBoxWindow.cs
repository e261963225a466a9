/*
 * Modal-style message box that shows a title, a message and one Ok button in a 480x120 window
 * centred on screen, with a background and dimming. Pressing Ok closes the window through its
 * manager first and only then notifies the optional callback.
 */
using UnityEngine;

public class MessageBoxWindow : BaseWindow
{
    /// <summary>
    /// Static identifier string for this window type.
    /// </summary>
    public static string WindowName = "GUIWindowMessageBox";

    public string Message = string.Empty;
    public string Title = string.Empty;

    private IGUIWindowMessageBoxCallback callback;

    /// <summary>
    /// The three-argument base constructor centres the window and defaults DimBackground to true.
    /// </summary>
    public MessageBoxWindow(IGUIWindowMessageBoxCallback  _callback) : base(480, 120, true)
    {
        callback = _callback;
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        // The 20px leading space plus a width of Bounds.width-40 leaves an equal 20px margin on
        // each side, so 440px for the default width.
        GUILayout.Label(Title, new GUILayoutOption[] {GUILayout.Width(Bounds.width - 40f)});
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        GUILayout.Label(Message, new GUILayoutOption[] {GUILayout.Width(Bounds.width - 40f)});
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        if (DrawLayoutButton("Ok", GUILayout.Width(Bounds.width - 40f)))
        {
            // Closed before the callback runs, so the callback sees this box already closed.
            WindowManager.Close(this);

            // The callback is optional; with null the box just closes.
            if (callback != null)
            {
                callback.GUIWindowMessageBox_OnOkPressed();
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
}
