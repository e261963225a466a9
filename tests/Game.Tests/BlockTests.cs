/*
 * Runs block behaviour on the server scene this class inherits. Each test places blocks with
 * gm.SetBlock, then takes one of three routes. It calls a Block's own methods directly, forces the
 * block's scheduled tick through TickUntilChanged, or runs whole engine frames through Frames.
 * Afterwards it reads the world's blocks and entities.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The blocks' jobs in a running game on a server.
/// </summary>
public class BlockTests : ServerSceneTests
{
	/// <summary>
	/// Advances the whole engine _n frames, so entity updates, item pickup and falling blocks get
	/// time to happen; zero or a negative _n runs nothing.
	/// </summary>
	private void Frames(int _n)
	{
		for (int i = 0; i < _n; i++)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// Runs the block's tick at the position until the block there changes, at most _ticks times.
	/// </summary>
	private BlockValue TickUntilChanged(Vector3i _pos, int _ticks)
	{
		// The starting raw data is kept so that any change ends the loop, including a change of
		// meta alone such as a crop stage or drying farmland, not only a change of type.
		BlockValue start = gm.World.GetBlock(_pos);
		for (int i = 0; i < _ticks && gm.World.GetBlock(_pos).rawData == start.rawData; i++)
		{
			// A tick for the starting type is scheduled every round so that the following
			// World.Tick runs it. If nothing changes within _ticks rounds, the unchanged block is
			// returned.
			gm.World.TickScheduler.ScheduleTick(_pos.x, _pos.y, _pos.z, start.Type, 0);
			// Passes an empty set of longs and null as the tick's other arguments.
			gm.World.Tick(new System.Collections.Generic.HashSet<long>(), null);
		}
		return gm.World.GetBlock(_pos);
	}

	[Fact]
	public void BlockDamagedToTheCapDropsItselfAndThePlayerPicksItUp()
	{
		Vector3i pos = new Vector3i(0, grass, 1);
		gm.SetBlock(pos, Value("dirt"), true);
		Block dirt = Block.Blocks[Value("dirt").Type];
		// A hit of 5 on undamaged dirt leaves damage 5, which DamageBlock returns and the world
		// stores.
		Assert.Equal(5, dirt.DamageBlock(gm.World, pos, gm.World.GetBlock(pos), 5f, player.EntityId));
		Assert.Equal(5, gm.World.GetBlock(pos).Damage);
		// A further 20 takes it past the cap, so DamageBlock returns cMaxBlockDamage, the cell
		// becomes type 0 and exactly one EntityItem is dropped.
		Assert.Equal(Constants.cMaxBlockDamage, dirt.DamageBlock(gm.World, pos, gm.World.GetBlock(pos), 20f, player.EntityId));
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
		Assert.Single(gm.World.Entities.Values.OfType<EntityItem>());
		// Ten frames let the nearby player pick the drop up into the held slot.
		Frames(10);
		Assert.Empty(gm.World.Entities.Values.OfType<EntityItem>());
		Assert.Equal("dirt", player.inventory.holdingItem.Name);
	}

	[Fact]
	public void UnsupportedBlockFallsToTheGround()
	{
		gm.SetBlock(new Vector3i(4, grass + 6, 4), Value("dirt"), true);
		EntityBase stag = EntityFactory.CreateEntity(gm.World, EntityClass.FromString("stag"), new Vector3(4.5f, grass + 6.2f, 4.5f));
		gm.World.SpawnEntityInWorld(stag, false);
		// After 60 frames, the dirt placed six above the grass with nothing under it must have
		// landed at grass level, and no EntityFallingBlock may remain.
		Frames(60);
		Assert.Equal(0, gm.World.GetBlock(4, grass + 6, 4).Type);
		Assert.Equal(Value("dirt").Type, gm.World.GetBlock(4, grass, 4).Type);
		Assert.Empty(gm.World.Entities.Values.OfType<EntityFallingBlock>());
	}

	[Fact]
	public void CropGrowsAStageInTheLight()
	{
		Vector3i pos = new Vector3i(-3, grass, 2);
		gm.SetBlock(pos, Value("blueberry"), true);
		// At most 200 forced ticks; the crop keeps its type and reaches meta 1.
		BlockValue grown = TickUntilChanged(pos, 200);
		Assert.Equal(Value("blueberry").Type, grown.Type);
		Assert.Equal(1, grown.Meta);
	}

	[Fact]
	public void FarmlandDriesAndTurnsBackToDirt()
	{
		Vector3i pos = new Vector3i(6, grass - 1, -2);
		BlockValue farmland = Value("farmland");
		// One tick takes meta 1 to 0, and the next turns the block into dirt.
		farmland.Meta = 1;
		gm.SetBlock(pos, farmland, true);
		Assert.Equal(0, TickUntilChanged(pos, 1).Meta);
		Assert.Equal(Value("dirt").Type, TickUntilChanged(pos, 1).Type);
	}

	[Fact]
	public void MobSpawnerSpawnsZombiesWhileAPlayerIsNear()
	{
		gm.SetBlock(new Vector3i(0, grass, 8), Value("mobSpawner"), true);
		// Forty blocks away, 30 frames must spawn nothing; four blocks away, 100 frames fill the
		// spawner up to cMaxEntitiesPerMobSpawner zombies.
		player.setPosition(0.5f, grass, 40.5f);
		Frames(30);
		Assert.Empty(gm.World.Entities.Values.OfType<EntityZombie02>());
		player.setPosition(0.5f, grass, 4.5f);
		Frames(100);
		Assert.Equal(Constants.cMaxEntitiesPerMobSpawner, gm.World.Entities.Values.OfType<EntityZombie02>().Count());
	}

	[Fact]
	public void TNTBlowsAwayTheBlocksAroundIt()
	{
		Vector3i pos = new Vector3i(5, grass - 1, 5);
		gm.SetBlock(pos, Value("tnt"), true);
		Block tnt = Block.Blocks[Value("tnt").Type];
		// A hit of 1 sets the TNT off. Its own cell and the cells one block away in x and below
		// are cleared, while the cell eight blocks away keeps its block.
		tnt.DamageBlock(gm.World, pos, gm.World.GetBlock(pos), 1f, player.EntityId);
		Assert.Equal(0, gm.World.GetBlock(pos).Type);
		Assert.Equal(0, gm.World.GetBlock(pos.x + 1, pos.y, pos.z).Type);
		Assert.Equal(0, gm.World.GetBlock(pos.x, pos.y - 1, pos.z).Type);
		Assert.NotEqual(0, gm.World.GetBlock(pos.x + 8, pos.y, pos.z).Type);
	}

	[Fact]
	public void LiquidSpreadsOverTheGround()
	{
		gm.SetBlock(new Vector3i(8, grass, 8), Value("water"), true);
		gm.SetBlock(new Vector3i(-8, grass, 8), Value("waterBucket"), true);
		// After 45 frames the cell next to the water holds water at meta 1, and the cell next to
		// the bucket water holds bucket water at meta 3.
		Frames(45);
		BlockValue water = gm.World.GetBlock(9, grass, 8), bucket = gm.World.GetBlock(-7, grass, 8);
		Assert.Equal(Value("water").Type, water.Type);
		Assert.Equal(1, water.Meta);
		Assert.Equal(Value("waterBucket").Type, bucket.Type);
		Assert.Equal(3, bucket.Meta);
	}

	[Fact]
	public void LiquidThatLosesItsSupplyLeavesNothingBelow()
	{
		Vector3i pos = new Vector3i(8, grass + 4, -8);
		BlockValue water = Value("water");
		// Water at meta 3, four blocks up with nothing feeding it, is gone within 50 ticks and
		// leaves nothing in the cell below.
		water.Meta = 3;
		gm.SetBlock(pos, water, true);
		Assert.Equal(0, TickUntilChanged(pos, 50).Type);
		Assert.Equal(0, gm.World.GetBlock(pos.x, pos.y - 1, pos.z).Type);
	}

	[Fact]
	public void BlockClassFactoryMakesABlockByItsReadableName()
	{
		// The factory makes a new block from a class name and returns null for an unknown name;
		// the block registered for tnt is of that same class.
		Assert.IsType<BlockTNT>(new BlockClassFactory().Instantiate("BlockTNT"));
		Assert.IsType<BlockTNT>(Block.Blocks[Value("tnt").Type]);
		Assert.Null(new BlockClassFactory().Instantiate("BlockNoSuchBlock"));
	}
}
