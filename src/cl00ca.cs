using UnityEngine;

/// <summary>
/// Info dialog with a single Ok button; it takes a GameManager but keeps nothing from it, and
/// md0003 ignores its tile entity.
/// </summary>
public class cl00ca : GUIWindow
{
    public static string ID = typeof(cl00ca).Name;

    public cl00ca(GameManager _gm) :
        base(ID, 240, 180, true)
    {
    }

    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        GUILayout.Space(20);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        // Closing goes through WindowManager, so the base class's close path runs, not just this panel's.
        if (DrawLayoutButton("Ok"))
        {
            WindowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10);

        GUILayout.EndVertical();
    }

    public void md0003(TileEntity _te)
    {
    }
}
