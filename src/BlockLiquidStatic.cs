/*
 * Settled liquid that is not randomly ticked. It turns back into its moving sibling, keeping its
 * level, when a neighbour changes to a block type that is neither this liquid nor its moving form.
 */
using UnityEngine;

public class BlockLiquidStatic : BlockLiquid
{
	private BlockValue liquidMovingValue;

	public BlockLiquidStatic()
	{
		SetRandomTicked(false);
	}

	public override void ResolveSiblingBlock()
	{
		base.ResolveSiblingBlock();
		if (Properties.Values.ContainsKey("LiquidMoving"))
		{
			liquidMovingValue = ItemBase.GetItem(Properties.Values["LiquidMoving"]).ToBlockValue();
		}
		else
		{
			liquidMovingValue = BlockValue.Air;
		}
	}

    public override void OnNeighborChanged(World _world, Vector3i _myBlockPos, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue, Vector3i _blockPosThatChanged)
    {
        base.OnNeighborChanged(_world, _myBlockPos, _newNeighborBlockValue, _oldNeighborBlockValue, _blockPosThatChanged);
        BlockValue _myBlockValue = _world.GetBlock(_myBlockPos);

		// Changes to a neighbour's meta alone, and changes to this liquid or its moving form, do
		// not wake it.
		if (_oldNeighborBlockValue.Type != _newNeighborBlockValue.Type && _myBlockValue.Type == liquidID && _newNeighborBlockValue.Type != liquidID && _newNeighborBlockValue.Type != liquidMovingValue.Type)
		{
			SetToBlockLiquidMovingIfNotRemote(_world, _myBlockPos);
		}
	}

	private void SetToBlockLiquidMovingIfNotRemote(Chunk2 world, Vector3i blockPos)
	{
		// Carries the current level over to the moving block.
		liquidMovingValue.Meta = world.GetBlock(blockPos).Meta;
		world.SetBlockRPC(blockPos, liquidMovingValue);
	}
}
