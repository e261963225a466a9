/*
 * Shows an empty padded row under the base window's drawing, at 480 by 70, registered under the ID
 * string.
 */
using UnityEngine;

public class GUIWindowWorldProperties : BaseWindow
{
    public static string ID = "GUIWindowWorldProperties";

    private GameManager gameManager;

    public GUIWindowWorldProperties(GameManager _gameManager) : base(480, 70, true)
    {
        // Kept for later use; nothing in this class reads it yet.
        this.gameManager = _gameManager;
    }

    public override void DrawWindow( bool _inputActive )
    {
        base.DrawWindow(_inputActive);
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }
}
