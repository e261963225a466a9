/*
 * Block whose chunk add and remove hooks have empty bodies, so neither base behaviour runs.
 */
using UnityEngine;

public class BlockMusic : Block
{
	public BlockMusic()
	{
	}

	public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{ }

	public override void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{ }

}
