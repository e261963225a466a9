using UnityEngine;

/// <summary>
/// Still liquid. Turns back into its moving form when a neighbour changes.
/// </summary>
public class BlockLiquidStatic : BlockLiquid
{
	private BlockValue s_blockLiquidFlown;

	public BlockLiquidStatic()
	{
		IsRandomlyTick = false;
	}

	public override void LateInit()
	{
		base.LateInit();
		if (Properties.Values.ContainsKey("LiquidMoving"))
		{
			s_blockLiquidFlown = ItemBase.GetItem(Properties.Values["LiquidMoving"]).ToBlockValue();
		}
		else
		{
			s_blockLiquidFlown = BlockValue.Empty;
		}
	}

    public override void OnNeighborBlockChange(WorldBase _world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
    {
        base.OnNeighborBlockChange(_world, _clrIdx, _myBlockPos, _myBlockValue, _blockPosThatChanged, _newNeighborBlockValue, _oldNeighborBlockValue);

		// It reacts only to a real type change to something other than this liquid or its moving
		// form. Flow settling next to it does not wake it.
		if (_oldNeighborBlockValue.type != _newNeighborBlockValue.type && _myBlockValue.type == liquidID && _newNeighborBlockValue.type != liquidID && _newNeighborBlockValue.type != s_blockLiquidFlown.type)
		{
			SetToBlockLiquidMovingIfNotRemote(_world, _clrIdx, _myBlockPos);
		}
	}

	/// <summary>
	/// The current meta is copied onto the moving template, so the level is kept.
	/// </summary>
	private void SetToBlockLiquidMovingIfNotRemote(WorldBase world, int clrIdx, Vector3i blockPos)
	{
		var m = world.GetBlock(clrIdx, blockPos).meta;
		s_blockLiquidFlown.meta = m;
		world.SetBlockRPC(clrIdx, blockPos, s_blockLiquidFlown);
	}
}
