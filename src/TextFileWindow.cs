/*
 * Shows a text asset in a scroll view with an Ok button; subclasses load the asset and decide what
 * Ok does, and can add one more button beside it.
 */
using UnityEngine;


public abstract class TextFileWindow : BaseWindow
{
    protected abstract void loadTextFile();

    protected abstract void onOkClicked();

    protected virtual void onGUIOtherButton()
    {
    }


    protected TextAsset textAsset;

    protected Vector2 scrollPosition;

    public TextFileWindow() : base(600, 450, true)
    {
        // Runs from the base constructor, before a subclass constructor body, so loadTextFile
        // cannot rely on fields that body sets.
        loadTextFile();
    }

    public override void DrawWindow( bool _inputActive )
    {
        base.DrawWindow(_inputActive);
        // These settings change the shared skin, so they hold for every text area drawn
        // afterwards.
        GUI.skin.textArea.wordWrap = false;
        GUI.skin.textArea.fontSize = 10;
        GUILayout.Space(20f);
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, new GUILayoutOption[]
        {
            GUILayout.Width(560f),
            GUILayout.Height(370f)
        });
        // textAsset must be set by loadTextFile; the text is shown unwrapped in a 560 by 370
        // scroll area.
        GUILayout.Label(this.textAsset.text, new GUILayoutOption[]
        {
            GUILayout.ExpandHeight(true)
        });
        GUILayout.EndScrollView();
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(20f);
        if (this.DrawLayoutButton("Ok"))
        {
            WindowManager.Close(this);
            this.onOkClicked();
        }
        GUILayout.Space(10f);
        // Draws in the same row as Ok; the default draws nothing.
        this.onGUIOtherButton();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
}
