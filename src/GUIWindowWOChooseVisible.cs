/*
 * Defines three editor windows for selection boxes. Two subclasses of GUIWindowWOChooseCategory
 * supply a title, a row for each category and an availability value. One subclass toggles each
 * category's visibility through SelectionBoxManager. The other opens the properties of a chosen
 * category, and when it opens it goes straight to the selected box's properties where that is
 * allowed. The third window edits the entity spawner that belongs to the selected box: OnOpen
 * fills the class list and looks up the spawner, and DrawWindow edits its trigger radius and class
 * and shows stats from EntitySpawnerClass.list.
 */
using UnityEngine;

public class GUIWindowWOChooseVisible : GUIWindowWOChooseCategory
{
    public static string ID = typeof(GUIWindowWOChooseVisible).Name;

    protected override string getTitleLine()
    {
        return "Choose to display:";
    }
    protected override void showActionLine(SelectionCategory _cat)
    {
        // Draws the current visibility and writes it back only when the user flipped the toggle,
        // so SetVisible is not called on every pass.
        bool vis = SelectionBoxManager.Instance.IsVisible(_cat.name);
        bool newVis = DrawLayoutToggle(vis, " " + _cat.name, GUILayout.Width(140));
        if (newVis != vis)
        {
            SelectionBoxManager.Instance.SetVisible(_cat.name, newVis);
        }
    }
    protected override EnumSelectionBoxAvailabilities getProp()
    {
        return EnumSelectionBoxAvailabilities.CanSetInvisible;
    }

}
public class GUIWindowWOChooseEditProperties : GUIWindowWOChooseCategory
{
    public static string ID = typeof(GUIWindowWOChooseEditProperties).Name;

    protected override string getTitleLine()
    {
        return "Choose properties:";
    }

    protected override void showActionLine(SelectionCategory _cat)
    {
        if (DrawLayoutButton(_cat.name, GUILayout.Width(140)))
        {
            // Clicking a category asks its callback to show properties and hands it the window
            // manager.
            _cat.callback.OnSelectionBoxShowProperties(true, WindowManager);
        }
    }
    protected override EnumSelectionBoxAvailabilities getProp()
    {
        return EnumSelectionBoxAvailabilities.CanShowProperties;
    }

    public override void OnOpen()
    {
        string name, boxName;
        // When a box is selected, look for the category whose name matches the selected name.
        if (SelectionBoxManager.Instance.GetSelected(out name, out boxName))
        {
            foreach (SelectionCategory cat in SelectionBoxManager.Instance.GetCategories().Values)
            {
                if (cat.name.Equals(name))
                {
                    // A category with no callback, or one that refuses CanShowProperties, leaves
                    // this chooser open.
                    if (cat.callback != null && cat.callback.OnSelectionBoxIsAvailable(cat.name, EnumSelectionBoxAvailabilities.CanShowProperties))
                    {
                        // Closes the chooser first, then opens the category's properties in its
                        // place.
                        WindowManager.Close(this);
                        cat.callback.OnSelectionBoxShowProperties(true, WindowManager);
                    }
                    // Stops at the first name match, whether or not that category could show its
                    // properties.
                    break;
                }
            }
        }
        // Runs even after the chooser has closed itself above.
        base.OnOpen();
    }
}
public class GUIWindowWOPropsEntitySpawner : BaseWindow
{
    public static string ID = typeof(GUIWindowWOPropsEntitySpawner).Name;
    private GUICompList guiClassNameList;
    private GameManager gameManager;

    /// <summary>
    /// Null when no box is selected or no spawner has that box name; DrawWindow then draws only the
    /// base window.
    /// </summary>
    private EntitySpawner spawner;
    public GUIWindowWOPropsEntitySpawner(GameManager _gm):base(580, 400, true)
    {
        gameManager = _gm;
    }
    public override void DrawWindow(bool _inputActive)
    {
        base.DrawWindow(_inputActive);

        if (spawner == null)
            return;
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10);
        GUILayout.Label("Entity Spawner props:");
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Trigger radius (" + spawner.triggerRadius +"):", GUILayout.Width(180));
        GUILayout.Space(5);
        // The slider runs from 1 to 120 and the cast truncates, so 37.8 becomes 37.
        int newVal = (int)GUILayout.HorizontalSlider(spawner.triggerRadius, 1, 120, GUILayout.Width(350));
        if (newVal!=spawner.triggerRadius)
        {
            // For example, radius 20 and size.y 3 give a scale of (20, 5, 20); the trigger area
            // box, named by the spawner position, is placed at position minus half that scale,
            // which centres it on the spawner.
            Vector3i newScale = new Vector3i(newVal, spawner.size.y+2, newVal);
            SelectionBoxManager.Instance.SetPositionAndScale("EntitySpawnerTriggerArea", "" + spawner.position, spawner.position - (newScale * 0.5f), newScale);
            spawner.triggerRadius = newVal;
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Entity spawner class:", GUILayout.Width(180));
        GUILayout.Space(5);
        guiClassNameList.OnGUILayout();
        // Copied from the list on every pass, so a new pick takes effect at once; the labels below
        // look up this name in EntitySpawnerClass.list and rely on it being a key there.
        spawner.entitySpawnerClassName = guiClassNameList.SelectedEntry;
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Entity group: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].entityGroupName);
        GUILayout.EndHorizontal();

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Time to spawn: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].spawnAtTimeOfDay);
        GUILayout.EndHorizontal();

        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Attack trigger player at once: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].bAttackPlayerImmediately);
        GUILayout.EndHorizontal();

        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Delay to next spawn: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].delayToNextSpawn);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Number alive: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].totalAlive);
        GUILayout.EndHorizontal();

        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Delay to next wave: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].delayToNextWave);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20);
        GUILayout.Label("Number per wave: " + EntitySpawnerClass.list[spawner.entitySpawnerClassName].totalPerWave);
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }
    public override void OnOpen()
    {
        // Rebuilt from the registered spawner classes on every open.
        guiClassNameList = new GUICompList(new Rect(0,0,150,100));
        foreach (string className in EntitySpawnerClass.list.Keys)
        {
            guiClassNameList.AddLine(className);
        }
        string name, boxName;
        // With no box selected the window shows no spawner, not the one of an earlier open.
        spawner = null;
        if (SelectionBoxManager.Instance.GetSelected(out name, out boxName))
        {
            DynamicEntitySpawnerDecorator ds = gameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator();
            // The spawner is found by the selected box's name, the second value GetSelected
            // returns.
            spawner = ds.Get(boxName);
            if (spawner != null)
            {
                guiClassNameList.SelectEntry(spawner.entitySpawnerClassName);
            }
        }
    }
    public override void OnClose()
    {
    }
}
