/*
 * Drives the server scene's local player through simulated keys, mouse buttons and scrolling, then
 * reads the blocks in front of it. Hold puts a stack into slot 0 and tilts the view down, and
 * Press sends one key and then runs two frames. The cells checked are in the row z = 1 just ahead
 * of the player, at ground level or one below it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The items the local player holds, used through its keys and mouse buttons.
/// </summary>
public class ItemTests : ServerSceneTests
{
	private void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// The player at the world's centre holds the stack and looks down at the ground ahead.
	/// </summary>
	private void Hold(string _item, int _count)
	{
		// Slot 0 is filled directly, and three frames run before any key is pressed.
		player.inventory.SetItem(0, ItemBase.GetItem(_item), _count);
		// A rotationY of 60 degrees aims the view down at the ground ahead, which these tests find
		// at z = 1.
		player.movementInput.rotationY = 60f;
		Frames(3);
	}

	private void Press(KeyCode _key)
	{
		Input.Press(_key);
		// The tests read the world only after these two frames.
		Frames(2);
	}

	[Fact]
	public void BlockToolPlacesAndRemovesABlockAndUndoes()
	{
		Hold("dirt", 5);
		Vector3i pos = new Vector3i(0, grass, 1);
		// Right mouse places one dirt block, leaving 4 of the 5; left mouse removes it, and U
		// brings it back.
		Press(KeyCode.Mouse1);
		Assert.Equal(Value("dirt").Type, gm.World.GetBlock(pos).Type);
		Assert.Equal(4, player.inventory.GetItem(0).count);
		Press(KeyCode.Mouse0);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
		Press(KeyCode.U);
		Assert.Equal(Value("dirt").Type, gm.World.GetBlock(pos).Type);
	}

	[Fact]
	public void BlockToolCutsTheShiftSelectionAndPastesIt()
	{
		Hold("dirt", 5);
		Vector3i pos = new Vector3i(0, grass - 1, 1);
		// Shift marks a selection. With Control held for two frames, X cuts it, which removes the
		// grass under the aimed spot, and V pastes that grass back.
		Input.Press(KeyCode.LeftShift);
		Input.Press(KeyCode.LeftControl, 2);
		Press(KeyCode.X);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
		Press(KeyCode.V);
		Assert.Equal(Value("grass").Type, gm.World.GetBlock(pos).Type);
	}

	[Fact]
	public void UseKeyPicksUpTheBlockLookedAtAsTheHUDSays()
	{
		Vector3i pos = new Vector3i(0, grass - 1, 1);
		gm.SetBlock(pos, Value("dirt"), true);
		player.movementInput.rotationY = 60f;
		Frames(3);
		// The HUD prompt for F shows while a block is aimed at; pressing F moves that block into
		// the held slot.
		Assert.Contains(GUI.LastPass, _control => _control.Text == "Press <F> to pick up");
		Press(KeyCode.F);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
		Assert.Equal("dirt", player.inventory.holdingItem.Name);
	}

	[Fact]
	public void UseKeyFiresTNT()
	{
		Vector3i pos = new Vector3i(0, grass, 1);
		gm.SetBlock(pos, Value("tnt"), true);
		player.movementInput.rotationY = 60f;
		Frames(3);
		// F on aimed TNT sets it off, so its cell becomes empty.
		Press(KeyCode.F);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
	}

	[Fact]
	public void PickaxeDigsTheBlockLookedAt()
	{
		Hold("pickaxe", 1);
		Vector3i pos = new Vector3i(0, grass - 1, 1);
		// The first swing leaves damage 5; after two more swings, 30 frames apart, the block is
		// gone.
		Press(KeyCode.Mouse0);
		Assert.Equal(5, gm.World.GetBlock(pos).Damage);
		Frames(30);
		Press(KeyCode.Mouse0);
		Frames(30);
		Press(KeyCode.Mouse0);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
	}

	[Fact]
	public void TerrainToolFlattensAroundTheAimedBlock()
	{
		Hold("terrainTool", 1);
		// One click sets grass at ground level on (1, 2) and (-1, 0) but leaves (2, 1) empty.
		Press(KeyCode.Mouse0);
		Assert.Equal(Value("grass").Type, gm.World.GetBlock(new Vector3i(1, grass, 2)).Type);
		Assert.Equal(Value("grass").Type, gm.World.GetBlock(new Vector3i(-1, grass, 0)).Type);
		Assert.Equal(0, gm.World.GetBlock(new Vector3i(2, grass, 1)).Type);
	}

	[Fact]
	public void SelectionToolCopiesSavesLoadsAndPastesAPrefab()
	{
		gm.SetBlock(new Vector3i(-1, grass, 1), Value("stone"), true);
		gm.SetBlock(new Vector3i(1, grass, 1), Value("dirt"), true);
		Hold("selectionTool", 1);
		// Opens the tool's menu; "Set Selection" takes the ground looked at, then "Scale Y" and
		// "Scale X" grow it a step each.
		Press(KeyCode.Mouse0);
		// Mouse2 in this list marks a scroll step of 1 followed by two frames rather than a key
		// press.
		foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha1, KeyCode.Alpha4, KeyCode.Mouse2, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Mouse2, KeyCode.Alpha5, KeyCode.Alpha2 })
		{
			if (key == KeyCode.Mouse2)
			{
				Input.Scroll(1f);
				Frames(2);
			}
			else
			{
				Press(key);
			}
		}
		// Field 1 takes the prefab's name, and Save new prefab stores the selection as "house".
		GUI.Type(1, "house");
		Frames(1);
		GUI.Click("Save new prefab:");
		Frames(2);
		// Menu entry 2 and then Clear selection empty the selected cells, removing the dirt and
		// the grass below the aimed spot.
		Press(KeyCode.Alpha2);
		GUI.Click("Clear selection");
		Frames(2);
		Assert.Equal(0, gm.World.GetBlock(new Vector3i(1, grass, 1)).Type);
		Assert.Equal(0, gm.World.GetBlock(new Vector3i(0, grass - 1, 1)).Type);
		// Load into clipboard reads "house" back, and entry 3 pastes it in place. Stone, dirt and
		// the grass below return, while the cell between them stays empty.
		GUI.Click("Load into clipboard");
		Frames(2);
		Press(KeyCode.Alpha3);
		Assert.Equal("house", gm.GetSelectionTool().storage.filename);
		Assert.Equal(Value("stone").Type, gm.World.GetBlock(new Vector3i(-1, grass, 1)).Type);
		Assert.Equal(Value("dirt").Type, gm.World.GetBlock(new Vector3i(1, grass, 1)).Type);
		Assert.Equal(Value("grass").Type, gm.World.GetBlock(new Vector3i(0, grass - 1, 1)).Type);
		Assert.Equal(0, gm.World.GetBlock(new Vector3i(0, grass, 1)).Type);
	}

	[Fact]
	public void DetectorBeepsWhenAZombieIsAhead()
	{
		Hold("detector", 1);
		// With rotationY 0 the player faces along z. No AudioSource plays for 25 frames, until a
		// zombie is spawned 20 blocks ahead, after which a looping source plays.
		player.movementInput.rotationY = 0f;
		Frames(25);
		Assert.DoesNotContain(player.GetComponents<AudioSource>(), _source => _source.isPlaying);
		gm.World.SpawnEntityInWorld(EntityFactory.CreateEntity(gm.World, EntityClass.FromString("zombie01"), new Vector3(0.5f, grass, 20.5f)), false);
		Frames(25);
		Assert.Contains(player.GetComponents<AudioSource>(), _source => _source.isPlaying && _source.loop);
	}
}
