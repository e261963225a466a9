/*
 * Shows one particle effect per placed block of this class. Register reads the effect name once
 * for the whole class. Adding the block to a chunk spawns the effect through the game manager,
 * unless one already exists at that position. Removing the block asks the manager to drop whatever
 * effect is there. Without a ParticleName property, nothing ever spawns.
 */
using UnityEngine;

/// <summary>
/// A block that shows a particle effect, named by its ParticleName property, while it stands.
/// </summary>
public class BlockParticle : Block
{
	protected string particleName;

	public override void Register()
	{
		base.Register();
		if (Properties.Values.ContainsKey("ParticleName"))
		{
			particleName = Properties.Values["ParticleName"];
		}
	}

	public override void OnBlockAddedToChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(_world, _chunk, _x, _y, _z, _blockValue);
		checkParticles(_world, new Vector3i(_x, _y, _z), _blockValue);
	}

	public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _x, _y, _z, _blockValue);
		removeParticles(_world, _x, _y, _z, _blockValue);
	}

	protected virtual void checkParticles(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue)
	{
		// The check keeps a second add at the same position from spawning a second effect.
		if (!_world.GetGameManager().HasBlockParticleEffect(_blockPos))
		{
			addParticles(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
		}
	}

	/// <summary>
	/// Where in the block the effect shows.
	/// </summary>
	protected virtual Vector3 getParticleOffset(BlockValue _blockValue)
	{
		return new Vector3(0.5f, 1f, 0.5f);
	}

	protected void addParticles(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (particleName != null)
		{
			// With the default offset, a block at (10, 4, -3) gets its effect at (10.5, 5, -2.5).
			_world.GetGameManager().SpawnBlockParticleEffect(new Vector3i(_x, _y, _z), new ParticleEffect(particleName, new Vector3(_x, _y, _z) + getParticleOffset(_blockValue), 1f, Color.white));
		}
	}

	protected void removeParticles(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		_world.GetGameManager().RemoveBlockParticleEffect(new Vector3i(_x, _y, _z));
	}
}
