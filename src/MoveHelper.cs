/*
 * Turns a move target set by SetMoveTo into one step of steering. UpdateMoveHelper consumes the
 * request, turns the entity's yaw toward it by at most 30 degrees and sets the move speed. It
 * requests a jump when the target is higher than a step, lies within one block horizontally, and
 * the block below it is too tall to step onto.
 */
using System;

public class MoveHelper
{
	private LivingEntity entity;
	private double posX;
	private double posY;
	private double posZ;
	private float speed;
	private bool update;

	public MoveHelper(LivingEntity _entity)
	{
		update = false;
		entity = _entity;
		posX = _entity.PosX;
		posY = _entity.PosY;
		posZ = _entity.PosZ;
	}

	public bool IsMoving()
	{
		return update;
	}

	public void SetMoveTo(double _x, double _y, double _z, float _speed)
	{
		posX = _x;
		posY = _y;
		posZ = _z;
		speed = _speed;
		update = true;
	}

	public void UpdateMoveHelper()
	{
		// Forward movement is zeroed first, so an entity without a fresh request this tick stops
		// pushing forward.
		entity.setMoveForward(0f);
		if (!update)
		{
			return;
		}
		update = false;
		int entityY = MathUtil.FloorToInt(entity.EntityBox.minY + 0.5);
		double x = posX - entity.PosX;
		double z = posZ - entity.PosZ;
		double y = posY - entityY;
		double dist2 = x * x + y * y + z * z;
        // Targets closer than 0.0005 blocks (2.5e-7 squared) count as reached.
        if (dist2 < 2.500000277905201E-07)
		{
			return;
		}
		// Converts the XZ direction to a yaw in degrees: a target in the +z direction gives 0, and
		// one in the +x direction gives 90.
		float yaw = (float)(-Math.Atan2(z, x) * 180.0 / Math.PI) + 90.0f;
        entity.RotationYaw = LimitAngle(entity.RotationYaw, yaw, 30.0f);
		entity.SetAIMoveSpeed((entity.hasBeenAttackedTime > 0) ? 0f : speed);
        if (y > entity.StepHeight && x * x + z * z < 1.0 && entity.CanEntityJump())
		{
            Vector3i blockPos = new Vector3i(MathUtil.FloorToInt(posX), MathUtil.FloorToInt(posY - 1.0), MathUtil.FloorToInt(posZ));
            BlockValue blockValue = entity.GameWorld.GetBlock(blockPos.x, blockPos.y, blockPos.z);
            BlockPath block = Block.Blocks[blockValue.Type].Shape;
            if (block.GetStepHeight(blockPos, blockValue, entity.GetPosition()) > entity.StepHeight)
            {
                entity.GetJumpHelper().SetJumping();
            }
		}
	}

	private float LimitAngle(float _current, float _target, float _maxChange)
	{
		float delta;
		// The delta is wrapped into [-180, 180) and then clamped; for current 170 and target -170,
		// the delta of -340 wraps to 20, so the yaw becomes 190.
		for (delta = _target - _current; delta < -180.0f; delta += 360.0f)
		{
		}
		while (delta >= 180.0f)
		{
			delta -= 360.0f;
		}

		if (delta > _maxChange)
		{
			delta = _maxChange;
		}
		if (delta < -_maxChange)
		{
			delta = -_maxChange;
		}
		return _current + delta;
	}
}
