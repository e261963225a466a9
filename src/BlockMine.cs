/*
 * Explosive block that detonates when an entity walks into it, often when damaged, and sometimes
 * when activated. Each detonation fires a server explosion centred in the block.
 */
using System;
using UnityEngine;

public class BlockMine : Block
{
	protected Explosion explosion;

	public BlockMine()
	{
	}

	public override void Register()
	{
		base.Register();
		// The explosion settings are built from the block's properties at registration.
		explosion = new Explosion(Properties);
	}

	/// <summary>
	/// Stepping into it detonates.
	/// </summary>
	public override void OnEntityWalking(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase entity)
	{
		DetonateAndDestroyBlock(_world, new Vector3(_x, _y, _z), entity.EntityId);
	}

	public override int DamageBlock(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
	{
		// Damage above 29 always detonates; smaller hits detonate with about a 67% chance.
		if (_damagePoints > 29 || UnityEngine.Random.value > 0.33f)
		{
			DetonateAndDestroyBlock(_world, _blockPos.ToVector3(), _entityId);
		}
		// Returns the existing damage unchanged, so hits never wear the block down.
		return _blockValue.Damage;
	}

	public override bool OnBlockActivated(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
	{
		// About a one-in-three chance.
		if (UnityEngine.Random.value < 0.33f)
		{
			DetonateAndDestroyBlock(_world, new Vector3(_x, _y, _z), _player.EntityId);
		}
		return true;
	}

	private void DetonateAndDestroyBlock(Chunk2 world, Vector3 blockPos, int playerIdx)
	{
		// The explosion is centred in the block.
		blockPos = blockPos + new Vector3(0.5f, 0.5f, 0.5f);
		world.GetGameManager().ExplosionServer(0, blockPos, World.worldToBlockPos(blockPos), Quaternion.identity, explosion. GetBlocksToIgnore(), playerIdx, 0.1f, true);
	}

	public override bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
	{
		return false;
	}
}
