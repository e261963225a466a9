using UnityEngine;

public class BlockSpikes : BlockDamage
{
	
	public BlockSpikes()
	{
	}

	public override bool IsMovementBlocked(IBlockAccess _world, Vector3i _blockPos, BlockValue _blockValue, BlockFace crossingFace)
	{
		return true;
	}

	public override float GetStepHeight(BlockValue _blockValue, BlockFace crossingFace)
	{
		return 1f;
	}

	public override bool CanPlaceBlockAt(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Spikes may only be placed on a block whose material passes IsMovement.
		return base.CanPlaceBlockAt(_world, _clrIdx, _blockPos, _blockValue) &&
				Block.list[_world.GetBlock(_clrIdx, _blockPos-Vector3i.up).type].blockMaterial.IsMovement;
    }

	public override BlockValue OnBlockPlaced(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea, System.Random _rnd)
	{
		// The wear stage is this type's offset from the default type, so default+2 gives 2. The
		// stage types must be consecutive in Block.list.
		_blockValue.damage = (byte)(_blockValue.type - defaultBlockValue.type);
		return _blockValue;		
	}

    public override bool DamageFromEntity(WorldBase _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, Entity _targetEntity)
    {
		// Hit damage falls with wear: stage 0 deals 35, stage 5 deals 10, stage 6 deals 5.
		damage = (6 - _blockValue.damage + 1) * 5;

        bool returned = base.DamageFromEntity(_world, _clrIdx, _blockPos, _blockValue, _targetEntity);

		// A hit the base rejected leaves the spikes unworn.
		if (returned == false) // don't damage any further
        {
			return false;
        }

		int removeAmount = ItemActionAttack.Piercing;

		// Below stage 5, the block moves to the next stage while that type belongs to the same
		// family, and takes 1 damage instead of Piercing.
		if (_blockValue.damage < 5)
		{
			//try damage the block
			if (Block.list[_blockValue.type + 1].defaultBlockValue.type == defaultBlockValue.type)
			{
                _blockValue.type++;
			}
			removeAmount = 1;
		}

		DamageBlock(_world, _clrIdx, _blockPos, _blockValue, removeAmount, _targetEntity != null ? _targetEntity.EntityId : -1);

		return true;
    }	
}
