using UnityEngine;

public class BlockTallgrass : BlockPlant
{
	public BlockTallgrass()
	{
		IsRandomlyTick = false;
	}

	public override bool CheckBlockStay(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// The grass removes itself as soon as it can no longer stay.
		if (!CanBlockStay(_world, _clrIdx, _blockPos, _blockValue))
		{
			_world.SetBlockRPC(_clrIdx, _blockPos, BlockValue.Empty);
            return false;
		}
		return true;
    }

	public override BlockValue OnBlockPlaced(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea, System.Random _rnd)
	{
		// Random variant 0–15. It is set again on decode, so loaded grass also varies.
		_blockValue.meta = (byte)(_rnd.Next(16));
		return _blockValue;
    }

    public override BlockValue DecodeBlockValue(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, System.Random _rnd)
    {
        _blockValue.meta = (byte)(_rnd.Next(16));
        return _blockValue;
    }
}
