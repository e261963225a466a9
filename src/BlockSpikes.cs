using UnityEngine;

public class BlockSpikes : BlockDamage
{
	
	public BlockSpikes()
	{
	}

	public override bool IsMovementBlocked(Vector3i _blockPos, BlockValue _blockValue, EntityBase _entity)
	{
		return true;
	}

	public override bool CanPlaceBlockAt(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		// Spikes may only be placed on a block one cannot walk through.
		return base.CanPlaceBlockAt(_world, _x, _y, _z, _blockValue) &&
				Block.Blocks[_world.GetBlock(_x, _y - 1, _z).Type].HasCollision;
    }

	public override BlockValue OnEntityPlaced(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue, LivingEntity _entityAlive)
	{
		// The wear stage is this type's offset from the default type, so default+2 gives 2. The
		// stage types must be consecutive in Block.Blocks.
		_blockValue.Damage = (byte)(_blockValue.Type - defaultBlockValue.Type);
		return _blockValue;		
	}

    public override bool DamageFromEntity(Chunk2 _world, Vector3i _blockPos, BlockValue _blockValue, EntityBase _targetEntity)
    {
		// Hit damage falls with wear: stage 0 deals 35, stage 5 deals 10, stage 6 deals 5.
		damage = (6 - _blockValue.Damage + 1) * 5;

        bool returned = base.DamageFromEntity(_world, _blockPos, _blockValue, _targetEntity);

		// A hit the base rejected leaves the spikes unworn.
		if (returned == false) // don't damage any further
        {
			return false;
        }

		// A piercing blow, which breaks the spikes.
		int removeAmount = Constants.cMaxBlockDamage;

		// Below stage 5, the block moves to the next stage while that type belongs to the same
		// family, and takes 1 damage instead of a piercing blow.
		if (_blockValue.Damage < 5)
		{
			//try damage the block
			if (Block.Blocks[_blockValue.Type + 1].defaultBlockValue.Type == defaultBlockValue.Type)
			{
                _blockValue.Type++;
			}
			removeAmount = 1;
		}

		DamageBlock(_world, _blockPos, _blockValue, removeAmount, _targetEntity != null ? _targetEntity.EntityId : -1);

		return true;
    }	
}
