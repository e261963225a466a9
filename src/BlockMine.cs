using System;
using UnityEngine;

public class BlockMine : Block
{
	protected Explosion explosion;

	public BlockMine()
	{
	}

	public override void Init()
	{
		base.Init();
		explosion = new Explosion(Properties);
	}

	/// <summary>
	/// Landing on it detonates, always using cluster 0.
	/// </summary>
	public override void DamageFromFalling(WorldBase _world, int _x, int _y, int _z, BlockValue _blockValue, Entity entity)
	{
		DetonateAndDestroyBlock(_world, 0, new Vector3(_x, _y, _z), entity.EntityId);
	}

	public override int OnBlockDamaged(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _damagePoints, int _entityId)
	{
		// It detonates on hits above 29 points. Weaker hits detonate it about two times in three.
		if (_damagePoints > 29 || UnityEngine.Random.value > 0.33f)
		{
			DetonateAndDestroyBlock(_world, _clrIdx, _blockPos.ToVector3(), _entityId);
		}
		return _blockValue.damage;
	}

	public override void OnBlockActivated(WorldBase _world, int _clrIdx, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
	{
		// Activating it detonates about one time in three.
		if (UnityEngine.Random.value < 0.33f)
		{
			DetonateAndDestroyBlock(_world, _clrIdx, _pos.ToVector3(), _playerIdx);
		}
	}

	private void DetonateAndDestroyBlock(WorldBase world, int clusterIdx, Vector3 blockPos, int playerIdx)
	{
		ChunkCluster chunkCluster = world.ChunkClusters[clusterIdx];
		if (chunkCluster != null)
		{
			// The explosion is centred in the block and converted to world space when the cluster
			// exists.
			blockPos = chunkCluster.ToWorldPosition(blockPos + new Vector3(0.5f, 0.5f, 0.5f));
		}
		world.GetGameManager().ExplosionServer(clusterIdx, blockPos, World.worldToBlockPos(blockPos), Quaternion.identity, explosion. GetBlocksToIgnore(), -1, 0.1f, true);
	}

	/// <summary>
	/// It never blocks movement, so entities can step onto it.
	/// </summary>
	public override bool IsMovementBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue blockDef, BlockFace face)
	{
		return false;
	}
}
