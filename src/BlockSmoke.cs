/*
 * Keeps one smoke particle effect on each smoke block. The effect starts when the block is added
 * or display-ticked, and it is removed together with the block.
 */
using UnityEngine;

public class BlockSmoke : Block
{
	public BlockSmoke()
	{
	}

	public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
		_world.GetGameManager().RemoveBlockParticleEffect(new Vector3i(_x, _y, _z));
	}

	public override void OnBlockAddedToChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
        SpawnSmoke(_world, _x, _y, _z);
	}

	public override void RandomDisplayTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
        SpawnSmoke(_world, _x, _y, _z);
    }

	private void SpawnSmoke(Chunk2 _world, int _x, int _y, int _z)
	{
        Vector3i blockPos = new Vector3i(_x, _y, _z);
        // Checking first means repeated display ticks never stack a second effect at the same
        // position.
        if (!_world.GetGameManager().HasBlockParticleEffect(blockPos))
		{
            // The offset (0.5, 1, 0.5) puts the smoke at the centre of the block's top face.
            Vector3 offset = new Vector3(0.5f, 1f, 0.5f);
            _world.GetGameManager().SpawnBlockParticleEffect(blockPos, new ParticleEffect("smoke", new Vector3(_x, _y, _z) + offset, 1f, Color.white));
		}
	}
}
