/*
 * Draws a title row, then one indented row per selection category whose callback reports it
 * available for the kind that getProp returns; subclasses supply the kind, the title text and each
 * row's content. DrawWindow and OnOpen apply the same filter, so the height set when the window
 * opens fits the rows that are drawn.
 */
using UnityEngine;

public abstract class GUIWindowWOChooseCategory : BaseWindow
{
    protected abstract EnumSelectionBoxAvailabilities getProp();
    protected abstract string getTitleLine();
    protected abstract void showActionLine(SelectionCategory _cat);



    /// <summary>
    /// Size starts at zero because OnOpen sets it from the number of available categories.
    /// </summary>
    public GUIWindowWOChooseCategory() : base(0, 0, true) {}

    public override void DrawWindow( bool _inputActive )
    {
        base.DrawWindow(_inputActive);
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[0]);
        GUILayout.Space(10f);
        GUILayout.Label(new GUIContent(this.getTitleLine()), new GUILayoutOption[0]);
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);
        foreach (SelectionCategory cat in SelectionBoxManager.Instance.GetCategories().Values)
        {
            // Rows are filtered by getProp, as the count used for sizing.
            if (cat.callback == null || !cat.callback.OnSelectionBoxIsAvailable(cat.name, this.getProp()))
            {
                continue;
            }
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.Space(20f);
            this.showActionLine(cat);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
    }

    public override void OnOpen()
    {
        int count = 0;
        foreach (SelectionCategory cat in SelectionBoxManager.Instance.GetCategories().Values)
        {
            if (cat.callback == null || !cat.callback.OnSelectionBoxIsAvailable(cat.name, this.getProp()))
            {
                continue;
            }
            count++;
        }
        // Width is fixed; height is 50 plus 30 per row, so three available categories give 180 by
        // 140.
        this.SetCenteredSize(180f, 50 + (count * 30));
    }
}
