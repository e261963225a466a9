using UnityEngine;

public class BlockTNT : Block
{
	private Explosion explosion;

	public BlockTNT()
	{
	}

	public override void Register()
	{
		base.Register();
		explosion = new Explosion(Properties);
	}

	public override int DamageBlock(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
	{
		// Any positive damage detonates the TNT with 10% damage at the centre.
		if (_damagePoints > 0)
		{
			doExplosion(_world, _blockPos, _entityId, 0.1f);
		}
		return _blockValue.Damage;
	}

	public override bool OnBlockActivated(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, EntityBase _player)
	{
		base.OnBlockActivated(_world, _x, _y, _z, _blockValue, _player);
		// Activation detonates it with a random 30–80% damage at the centre.
		doExplosion(_world, new Vector3i(_x, _y, _z), _player.EntityId, UnityEngine.Random.Range(0.3f, 0.8f));
		return true;
	}

	private void doExplosion(Chunk2 world, Vector3i blockPos, int entityId, float _blockDamagePercentAtCenter)
	{
		// The explosion is centred in the block. The block position itself is passed unchanged.
		var blockPosition = blockPos.ToVector3() + new Vector3(0.5f, 0.5f, 0.5f);
		world.GetGameManager().ExplosionServer(0, blockPosition, blockPos, Quaternion.identity, explosion.GetBlocksToIgnore(), entityId, _blockDamagePercentAtCenter, true);
	}
}
