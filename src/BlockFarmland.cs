/*
 * Farmland stores moisture in Meta. On each random tick, liquid nearby sets Meta to 7 with texture
 * 1. Otherwise Meta drops by one with texture 0, and once it is dry the tile reverts to its
 * sibling block unless a growable plant sits on it. Walking on it, or placing a non-plant solid
 * block above it, can also revert it.
 */
using UnityEngine;

public class BlockFarmland : Block
{
	public BlockFarmland()
	{
		this.SetRandomTicked(true);
	}

	public override void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		Vector3i vector3i = new Vector3i(_x, _y, _z);
		// Reads the block from the world so the Meta it changes is the stored value.
		BlockValue block = _world.GetBlock(vector3i);
		if (this.isWater(_world, _x, _y, _z))
		{
			// Skips the write when the tile is already fully wet.
			if (block.Meta != 7)
			{
				block.Meta = 7;
				block.Texture = 1;
				_world.SetBlockRPC(vector3i, block);
			}
		}
		else if (block.Meta > 0)
		{
			// Without water, Meta falls from 7 to 0 over seven ticks, and the tile can revert on
			// the eighth.
			block.Meta -= 1;
			block.Texture = 0;
			_world.SetBlockRPC(vector3i, block);
		}
		else if (!this.isPlant(_world, _x, _y, _z))
		{
			this.die(_world, new Vector3i(_x, _y, _z));
		}
	}

	public override void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase entity)
	{
		base.OnEntityWalking(_world, _x, _y, _z, _blockValue, entity);
		// Each walking event has a 1 in 10 chance to revert the tile.
		if (_world.GetRand().Next(10) == 0)
		{
			this.die(_world, new Vector3i(_x, _y, _z));
		}
	}

	private bool isPlant(Chunk2 _world, int _x, int _y, int _z)
	{
		int radius = 0;
		// radius is 0, so only the cell directly above is checked.
		for (int i = _x - radius; i <= _x + radius; i++)
		{
			for (int j = _z - radius; j <= _z + radius; j++)
			{
				int type = _world.GetBlock(i, _y + 1, j).Type;
				if (Block.Blocks[type].HasTag(BlockTags.GrowablePlant))
				{
					return true;
				}
			}
		}
		return false;
	}

	private bool isWater(Chunk2 _world, int _x, int _y, int _z)
	{
		// Scans a 9×2×9 box: x and z within 4 of this cell, and y at this level and one above.
		for (int i = _x - 4; i <= _x + 4; i++)
		{
			for (int j = _y; j <= _y + 1; j++)
			{
				for (int k = _z - 4; k <= _z + 4; k++)
				{
					if (Block.Blocks[_world.GetBlock(i, j, k).Type].Material.IsLiquid)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	private void die(Chunk2 _world, Vector3i _blockPos)
	{
		_world.SetBlockRPC(_blockPos, this.SiblingValue);
	}

	public override void OnNeighborChanged(World _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
	{
		base.OnNeighborChanged(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
		int type = _world.GetBlock(_myBlockPos.x, _myBlockPos.y + 1, _myBlockPos.z).Type;
		// Air above is allowed, and so is any plant material; anything else reverts the tile.
		if (type != 0 && !Block.Blocks[type].Material.IsPlant)
		{
			this.die(_world, _myBlockPos);
		}
	}
}
