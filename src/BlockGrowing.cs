/*
 * Base class for plants. Both placing a plant and keeping it need the block below to pass
 * canPlantGrowOn, which by default requires fertile level above 0. Each random tick and each
 * neighbour change re-runs CanBlockStay, which also needs light 8 or more or open sky. If that
 * check fails, the plant drops as one item and its cell becomes air.
 */
using UnityEngine;

public class BlockGrowing : Block
{
	public BlockGrowing()
	{
		this.SetRandomTicked(true);
	}

	public override bool CanPlaceBlockAt(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Placement adds only the soil test to the base rule. Light is checked later, by
		// CanBlockStay.
		return base.CanPlaceBlockAt(_world, _x, _y, _z, _blockValue) && this.canPlantGrowOn(_blockValue, _world.GetBlock(_x, _y - 1, _z).Type);
	}

	protected virtual bool canPlantGrowOn(BlockValue _blockValue, int _dirtBlockId)
	{
		return Block.Blocks[_dirtBlockId].Material.FertileLevel > 0;
	}

	public override void OnNeighborChanged(World _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
	{
		base.OnNeighborChanged(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
		// The event carries the neighbour's values, so this block's own value is read from the
		// world.
		this.checkPlantChange(_world, _myBlockPos.x, _myBlockPos.y, _myBlockPos.z, _world.GetBlock(_myBlockPos));
	}

	public override void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		this.checkPlantChange(_world, _x, _y, _z, _blockValue);
	}

	protected virtual void checkPlantChange(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (!this.CanBlockStay(_world, _x, _y, _z, _blockValue))
		{
			// The item is dropped at the block's position with zero velocity before the cell is
			// cleared.
			_world.GetGameManager().DropEntityItemServer((int)_blockValue.ToItemValue().rawData, 1, new Vector3(_x, _y, _z), Vector3.zero, Constants.cItemDroppedLifetime, -1);
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
		}
	}

	public override bool CanBlockStay(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		return (_world.GetBlockLightValue(_x, _y, _z) >= 8 || _world.CanBlockSeeTheSky(_x, _y, _z)) && this.canPlantGrowOn(_blockValue, _world.GetBlock(_x, _y - 1, _z).Type);
	}
}
