/*
 * Drives in-game windows through whole engine frames. A test opens a window or presses a key, runs
 * a few frames so the window can update and draw, and then reads the drawn texts or the game
 * state. Screen returns the texts of GUI.LastPass, the most recent IMGUI pass, so it only reflects
 * a change after a Frames call. GUI.Type addresses a text field by its index, and GUI.Click
 * addresses a button by its label.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game windows of a game on a server, opened and used through GUIWindowManager and the
/// engine's IMGUI.
/// </summary>
public class WindowTests : ServerSceneTests
{
	private void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	private void Open(string _window)
	{
		gm.windowManager.Open(_window, false);
		// Two frames run so the window has been drawn by the time a test reads Screen.
		Frames(2);
	}

	private string[] Screen()
	{
		return GUI.LastPass.Select(c => c.Text).ToArray();
	}

	[Fact]
	public void EscapeOpensTheInGameMenuWithTheDevPanel()
	{
		// With the debug menu enabled, Escape brings up the in-game menu together with the dev
		// panel, whose "Recalc stability" button is looked for below.
		GamePrefs.Set(GamePrefsEnum.DebugMenuEnabled, true);
		Input.Press(KeyCode.Escape);
		Frames(2);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowInGameMenu.ID));
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).gameObject.activeSelf);
		Assert.Contains("Recalc stability", Screen());
		Input.Press(KeyCode.Escape);
		Frames(2);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowDevPanel.ID));
	}

	[Fact]
	public void DebugMenuTimeSlidersSetTheWorldTime()
	{
		Open(DebugMenuWindow.WindowName);
		// Field 3 takes the day and field 4 the time of day. worldTime is day × 24000 plus that
		// time, so day 2 at 6000 is 54000. The range allows for the world ticking during the
		// frames that follow the typing.
		GUI.Type(3, "2");
		Frames(2);
		GUI.Type(4, "6000");
		Frames(1);
		Assert.Equal(2ul, gm.World.worldTime / 24000);
		Assert.InRange(gm.World.worldTime % 24000, 6000ul, 6010ul);
	}

	[Fact]
	public void DevPanelSetsThePlayerOnTheGroundThere()
	{
		Open(GUIWindowDevPanel.ID);
		GUI.Type(1, "20");
		Frames(1);
		GUI.Type(2, "-7");
		Frames(1);
		GUI.Click("Set position");
		Frames(2);
		// The player keeps the typed x and z and takes the ground height grass as y. Setting the
		// position also closes the panel.
		Assert.Equal(new Vector3(20f, grass, -7f), player.GetPosition());
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowDevPanel.ID));
	}

	[Fact]
	public void DevPanelAndDebugMenuKeepADayBeyondTenWhenTheTimeIsSet()
	{
		foreach (string window in new[] { GUIWindowDevPanel.ID, DebugMenuWindow.WindowName })
		{
			// 12 × 24000 + 6000 = 294000, which is day 12. Typing 1000 must give 289000, up to ten
			// ticks later, and not a time on some lower day.
			gm.World.worldTime = 12 * 24000ul + 6000ul;
			Open(window);
			Assert.Equal(12ul, gm.World.worldTime / 24000);
			GUI.Type(4, "1000");
			Frames(1);
			Assert.InRange(gm.World.worldTime, 12 * 24000ul + 1000ul, 12 * 24000ul + 1010ul);
			gm.windowManager.Close(window);
		}
	}

	[Fact]
	public void PrefabWindowReplacesTheActivePrefabOnlyWithOneThatLoads()
	{
		player.inventory.SetItem(0, ItemBase.GetItem("selectionTool"), 1);
		Frames(3);
		gm.GetDynamicPrefabDecorator().CreateNewPrefabAndActivate("house", new Vector3i(0, grass, 3), null);
		Open(DynamicPrefabMenuWindow.WindowId);
		GUI.Click("Repl. active prefab");
		Frames(2);
		Assert.Equal("house", gm.GetDynamicPrefabDecorator().ActivePrefab.prefab.filename);
	}

	[Fact]
	public void RankingListsThePlayersWithTheirKillsAndScore()
	{
		player.AddScore(0, 7, 0, 0);
		Open(RankingWindow.RankingWindowName);
		Assert.Contains(player.EntityName, Screen());
		Assert.Contains("7", Screen());
		Assert.Contains("200", Screen());
	}

	[Fact]
	public void InventoryOpensTheToolbeltAndBagAndSwitchesItsSubWindow()
	{
		player.bag.SetItem(0, ItemBase.GetItem("pickaxe"), 1);
		Open(GUIWindowInventory.ID);
		Assert.True(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InventoryMenu).gameObject.activeSelf);
		// Bag slot 0 is drawn as "1. pickaxe 1": the slot counted from one, the item name, then
		// the count.
		Assert.Contains("1. pickaxe 1", Screen());
		((GUIWindowInventory)gm.windowManager.GetWindow(GUIWindowInventory.ID)).SwitchWindow(RankingWindow.RankingWindowName);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowBag.ID));
		Assert.True(gm.windowManager.IsWindowOpen(RankingWindow.RankingWindowName));
	}

	[Fact]
	public void ForgeUsedOpensOnItsTileEntityAndUnlocksItOnClose()
	{
		Vector3i pos = new Vector3i(0, grass, 1);
		gm.SetBlock(pos, Value("forge"), true);
		TileEntityForge forge = (TileEntityForge)gm.World.GetTileEntity(pos);
		// The fuel grid is built here and placed under the Forge NGUI window. The asserts show
		// that opening the forge hands it the tile entity and closing the forge takes it away.
		NGuiInvGridForge fuel = new GameObject("InvFuel", typeof(NGuiInvGridForge)).GetComponent<NGuiInvGridForge>();
		fuel.transform.parent = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Forge);
		// The player is turned, and after three frames the forge's use prompt must be showing.
		player.movementInput.rotationY = 60f;
		Frames(3);
		Assert.Contains("Press <F> to use", Screen());
		Input.Press(KeyCode.F);
		Frames(2);
		Assert.Same(forge, fuel.tileEntityForge);
		Assert.True(gm.windowManager.IsWindowOpen(GUIWindowBag.ID));
		// While the forge window is open, a lock request for another entity id fails. After Close,
		// the same request succeeds.
		Assert.False(gm.TELockServer(pos, forge.entityId, player.EntityId + 1));
		gm.windowManager.Close(GUIWindowForge.ID);
		Assert.Null(fuel.tileEntityForge);
		Assert.False(gm.windowManager.IsWindowOpen(GUIWindowBag.ID));
		Assert.True(gm.TELockServer(pos, forge.entityId, player.EntityId + 1));
	}

	[Fact]
	public void MapClickPicksTheBedToSpawnAt()
	{
		Vector3i bed = new Vector3i(30, grass, -20);
		player.SpawnPoints.Add(new Vector3i(-30, grass, 20));
		player.SpawnPoints.Add(bed);
		Open(EnumNGUIWindow.Map.ToString());
		NGuiMap map = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map).GetComponent<NGuiMap>();
		// The last depth-1 sprite under the map's sprite parent is taken as the bed's marker.
		// Adding Screen.height to its negative local y turns it into a mouse position measured
		// from the bottom of the screen.
		Vector3 sprite = map.transformSpritesParent.Cast<Transform>().Last(t => t.GetComponent<UISprite>().depth == 1).localPosition;
		Input.mousePosition = new Vector3(sprite.x, UnityEngine.Screen.height + sprite.y, 0f);
		Input.Press(KeyCode.Mouse0);
		Frames(2);
		// The spawn point is the centre of the bed's block, hence the 0.5 added on x and z.
		Assert.Equal(bed.ToVector3() + new Vector3(0.5f, 0f, 0.5f), map.GetSpawnPoint());
	}

	/// <summary>
	/// Draws the performance monitor's table.
	/// </summary>
	private class PerformanceTable : MonoBehaviour
	{
		/// <summary>
		/// OnGUI runs in the engine's GUI pass, so after one frame the table's texts are in
		/// GUI.LastPass.
		/// </summary>
		private void OnGUI()
		{
			PerformanceMonitor.DebugOnGUI();
		}
	}

	[Fact]
	public void PerformanceMonitorCountsAndDrawsItsTable()
	{
		PerformanceMonitor.Clear();
		PerformanceMonitor.IncrementCounter("chunks", 1500);
		PerformanceMonitor.IncrementCounter("chunks", 2500);
		// Both increments go to the single counter "chunks": count 2, average (1500 + 2500) / 2 =
		// 2000, max 2500.
		PerformanceMonitor.Counter counter = PerformanceMonitor.Counters.Single();
		Assert.Equal(2, counter.Count);
		Assert.Equal(2000f, counter.Average);
		Assert.Equal(2500, counter.Max);
		// Creating the object with the component is enough; the next frame calls its OnGUI.
		new GameObject("PerformanceTable", typeof(PerformanceTable));
		Frames(1);
		Assert.Contains("chunks", Screen());
		Assert.Contains("2.00", Screen());
	}
}
