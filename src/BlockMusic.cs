using UnityEngine;

/// <summary>
/// Adding and removing do nothing, and the base handlers are not called.
/// </summary>
public class BlockMusic : Block
{
	public BlockMusic()
	{
	}

	public override void OnBlockAdded(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{ }

	public override void OnBlockRemoved(WorldBase world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{ }

}
