/*
 * Grass that is not randomly ticked, gets a random variant 0 to 15 in Meta when placed, and is
 * replaced by air when checkPlantChange finds it can no longer stay.
 */
using UnityEngine;

public class BlockTallgrass : BlockGrowing
{
	public BlockTallgrass()
	{
		SetRandomTicked(false);
	}

	protected override void checkPlantChange(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (!CanBlockStay(_world, _x, _y, _z, _blockValue))
		{
			_world.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
		}
    }

	public override BlockValue OnBlockPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Random variant 0–15.
		_blockValue.Meta = (byte)(_world.GetRand().Next(16));
		return _blockValue;
    }
}
