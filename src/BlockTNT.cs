using UnityEngine;

public class BlockTNT : Block
{
	private Explosion explosion;

	public BlockTNT()
	{
	}

	public override void Init()
	{
		base.Init();
		explosion = new Explosion(Properties);
	}

	public override int OnBlockDamaged(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _damagePoints, int _entityId)
	{
		// Any positive damage detonates the TNT with 10% damage at the centre. Damage delegates
		// are still invoked afterwards.
		if (_damagePoints > 0)
		{
			doExplosion(_world, _clrIdx, _blockPos, _entityId, 0.1f);
		}
		ChunkCluster chunkCluster = _world.ChunkClusters[_clrIdx];
		if(chunkCluster != null)
		{
			chunkCluster.InvokeOnBlockDamagedDelegates(_blockPos, _blockValue, _damagePoints, _entityId);
		}
		return _blockValue.damage;
	}

	public override void OnBlockActivated(WorldBase _world, int _clrIdx, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
	{
		base.OnBlockActivated(_world, _clrIdx, _pos, _blockValue, _playerIdx);
		// Activation detonates it with a random 30–80% damage at the centre.
		doExplosion(_world, _clrIdx, _pos, _playerIdx, UnityEngine.Random.Range(0.3f, 0.8f));
	}

	private void doExplosion(WorldBase world, int clrIdx, Vector3i blockPos, int entityId, float _blockDamagePercentAtCenter)
	{

		ChunkCluster chunkCluster = world.ChunkClusters[clrIdx];

		var blockPosition = blockPos.ToVector3();

		if (chunkCluster != null)
		{
			// The explosion is centred in the block and in world space when the cluster exists.
			// The block position itself is passed unchanged.
			blockPosition = chunkCluster.ToWorldPosition(blockPos.ToVector3() + new Vector3(0.5f, 0.5f, 0.5f));
		}
		world.GetGameManager().ExplosionServer(clrIdx, blockPosition, blockPos, Quaternion.identity, explosion.GetBlocksToIgnore(), entityId, _blockDamagePercentAtCenter, true);
	}
}
