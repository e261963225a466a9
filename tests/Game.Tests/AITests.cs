/*
 * Checks zombie behaviour by running whole engine frames: hearing a sound, chasing and hitting the
 * player, and bashing or sparing blocks. Each test builds two-block-high stone walls with Wall and
 * spawns zombies with Zombie. The player then makes a sound with PlaySoundAtEntity. Until then
 * calls Engine.Frame repeatedly until a condition holds or a frame budget runs out. The frame
 * counts are upper bounds, not exact timings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The zombies' AI on a server.
/// </summary>
public class AITests : ServerSceneTests
{
	/// <summary>
	/// Fills x from _x0 to _x1 and z from _z0 to _z1, both ends included, with stone at heights
	/// grass and grass + 1; Wall(-3, 3, 4, 4) makes one row of seven blocks at z = 4.
	/// </summary>
	private void Wall(int _x0, int _x1, int _z0, int _z1)
	{
		for (int x = _x0; x <= _x1; x++)
		{
			for (int z = _z0; z <= _z1; z++)
			{
				gm.SetBlock(new Vector3i(x, grass, z), Value("stone"), true);
				gm.SetBlock(new Vector3i(x, grass + 1, z), Value("stone"), true);
			}
		}
	}

	private EntityZombie Zombie(float _x, float _z)
	{
		// The .5 coordinates the tests pass put the zombie in the middle of a block, at height
		// grass.
		EntityZombie zombie = (EntityZombie)EntityFactory.CreateEntity(gm.World, EntityClass.FromString("zombie01"), new Vector3(_x, grass, _z));
		gm.World.SpawnEntityInWorld(zombie, false);
		return zombie;
	}

	/// <summary>
	/// Runs frames until the condition holds, at most _frames; the path finder works on its own
	/// thread, so the frames take some time.
	/// </summary>
	private static bool Until(Func<bool> _condition, int _frames)
	{
		// The condition is checked before every frame, so one already true runs no frame; the
		// final check after the loop gives the result.
		for (int i = 0; i < _frames && !_condition(); i++)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(2);
		}
		return _condition();
	}

	[Fact]
	public void ZombieHearsThePlayerWalksRoundTheWallAndHitsHim()
	{
		player.setPosition(0.5f, grass, 0.5f);
		// The seven-block wall at z = 4 stands between the player at z 0.5 and the zombie at z
		// 8.5, so the zombie has to walk round an end at x = -3 or 3.
		Wall(-3, 3, 4, 4);
		EntityZombie zombie = Zombie(0.5f, 8.5f);
		Engine.Frame();
		Assert.Null(zombie.getEntityTarget());
		gm.PlaySoundAtEntity(player.EntityId, EnumAudioClip.SmallMoan, false);
		Assert.True(Until(() => zombie.GetNoisySpot() != Vector3.zero, 60));
		// The spot heard must be exactly the player's position.
		Assert.Equal(player.GetPosition(), zombie.GetNoisySpot());
		Assert.True(Until(() => zombie.getEntityTarget() == player, 1500));
		Assert.True(Until(() => player.Health < player.GetMaxHealth(), 1500));
		// The damage must come from within 2.5 units of the player.
		Assert.True(zombie.DistanceTo(player) < 2.5f);
	}

	[Fact]
	public void ZombieHoldingAnItemWithNoAttackStillChasesThePlayer()
	{
		player.setPosition(0.5f, grass, 0.5f);
		EntityZombie zombie = Zombie(0.5f, 10.5f);
		// One dirt goes into the zombie's first inventory slot.
		zombie.inventory.SetItem(0, ItemBase.GetItem("dirt"), 1);
		Assert.True(Until(() => zombie.getEntityTarget() == player, 300));
		Assert.True(Until(() => zombie.DistanceTo(player) < 2f, 1500));
	}

	[Fact]
	public void ZombiesHoldingAnItemWithNoAttackBashNeitherDoorNorWall()
	{
		List<string> exceptions = new List<string>();
		// Collects the message of every logged exception; the callback is cleared before the
		// asserts.
		Application.RegisterLogCallback((_message, _stack, _type) => { if (_type == LogType.Exception) exceptions.Add(_message); });
		player.setPosition(0.5f, grass, 12.5f);
		// Shut in with a door two blocks wide, which its path leads through.
		Wall(-2, 2, -2, -2);
		Wall(-2, -2, -1, 2);
		Wall(2, 2, -1, 2);
		Wall(-1, -1, 2, 2);
		// Doors fill the gap at x = 0 and 1 on z = 2, the only opening of a pen whose inside runs
		// from x = -1 to 1 and z = -1 to 1.
		for (int x = 0; x <= 1; x++)
		{
			gm.SetBlock(new Vector3i(x, grass, 2), Value("door"), true);
			gm.SetBlock(new Vector3i(x, grass + 1, 2), Value("door"), true);
		}
		// Another one is shut in with no way out, so it would bash the wall.
		Wall(5, 7, -1, 1);
		// Wall(5, 7, -1, 1) is a solid 3 by 3 block; clearing (6, 0) at both heights leaves a
		// closed one-block cell for the zombie spawned at (6.5, 0.5).
		gm.SetBlock(new Vector3i(6, grass, 0), BlockValue.Air, true);
		gm.SetBlock(new Vector3i(6, grass + 1, 0), BlockValue.Air, true);
		foreach (EntityZombie zombie in new[] { Zombie(0.5f, 0.5f), Zombie(6.5f, 0.5f) })
		{
			zombie.inventory.SetItem(0, ItemBase.GetItem("dirt"), 1);
		}
		Engine.Frame();
		gm.PlaySoundAtEntity(player.EntityId, EnumAudioClip.SmallMoan, false);
		// The result is ignored: this only waits up to 600 frames, stopping early at the first
		// logged exception.
		Until(() => exceptions.Count > 0, 600);
		Application.RegisterLogCallback(null);
		Assert.Empty(exceptions);
		// Neither the door at (0, 2) nor the cell wall at (6, 1) may be damaged.
		Assert.Equal(0, gm.World.GetBlock(0, grass, 2).Damage);
		Assert.Equal(0, gm.World.GetBlock(6, grass, 1).Damage);
	}

	[Fact]
	public void ZombieShutInFindsNoPathAndBashesTheWall()
	{
		player.setPosition(0.5f, grass, 12.5f);
		// Wall(-1, 1, -1, 1) is solid; clearing (0, 0) at both heights leaves a closed one-block
		// cell around the zombie at (0.5, 0.5).
		Wall(-1, 1, -1, 1);
		gm.SetBlock(new Vector3i(0, grass, 0), BlockValue.Air, true);
		gm.SetBlock(new Vector3i(0, grass + 1, 0), BlockValue.Air, true);
		EntityZombie zombie = Zombie(0.5f, 0.5f);
		Engine.Frame();
		gm.PlaySoundAtEntity(player.EntityId, EnumAudioClip.SmallMoan, false);
		Assert.True(Until(() => zombie.GetNoisySpot() != Vector3.zero, 60));
		// The navigator must first get busy, then fall idle again with no path left.
		Assert.True(Until(() => !zombie.getNavigator().IsIdle(), 60));
		Assert.True(Until(() => zombie.getNavigator().IsIdle(), 300));
		Assert.Null(zombie.getNavigator().GetCurrentPath());
		// Finally one block of the cell wall at (0, 1), at either height, must take damage.
		Assert.True(Until(() => gm.World.GetBlock(0, grass, 1).Damage > 0 || gm.World.GetBlock(0, grass + 1, 1).Damage > 0, 300));
	}
}
