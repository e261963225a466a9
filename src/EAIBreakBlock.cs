/*
 * Lets a path-following entity that has a target hit a nearby block when it stands still.
 * ShouldExecute waits out a 30-call countdown, then scans a fixed list of cells around the entity.
 * The scan is aimed along the yaw toward the target, and the offset, pitch and value of the first
 * breakable block are stored. UpdateTask then swings at it once every 26 calls at the stored
 * pitch. CanUse keeps the task going while the swing cooldown runs or a fresh scan still finds a
 * block. The static scan is public, so other tasks such as EAIApproachAndAttackTarget can ask
 * whether such a block is there.
 */
using UnityEngine;

/// <summary>
/// AI Task for block attacks on zombiesteve  
/// </summary>
public class EAIBreakBlock : EntityAITask
{
	private int breakBlockTime;

	/// <summary>
	/// Calls of ShouldExecute left before the next block scan; reset to 30 after a failed scan and
	/// by ResetTask, and set to 0 while scans keep finding blocks.
	/// </summary>
	private int updateTimeLimit;

	/// <summary>
	/// The angle when hit the target block.
	/// </summary>
	private float angle;

	/// <summary>
	/// Updates left before the next swing; UpdateTask sets 25 after swinging, and CanUse keeps the
	/// task running while it is above zero.
	/// </summary>
	private int blockAttackTimeOut;

	/// <summary>
	/// Block value from the last scan, shown by GetDebug.
	/// </summary>
	private BlockValue foundBlock;

	private int noTargetTimeout;

	/// <summary>
	/// Offset of the scanned cell from the entity's own cell, written by every scan and shown by
	/// GetDebug.
	/// </summary>
	private Vector3i blockAddPos;

	public EAIBreakBlock()
	{
		// 8 shares no bit with the 3 used by EAIApproachAndAttackTarget or the 4 used by EAISwim.
		this.MutexBits = 8;
		this.updateTimeLimit = 30;
	}

	/// <summary>
	/// A cell counts when its type is above 0 and its block reports CanGrowByAttack above 0.5 for
	/// the faces turned toward the entity's position; the block value is returned even when the
	/// check fails.
	/// </summary>
	private static bool CheckForBreakBlockAt(LivingEntity _entity, int _x, int _y, int _z, out BlockValue foundBlockValue)
	{
		foundBlockValue = _entity.GameWorld.GetBlock(_x, _y, _z);
		int type = foundBlockValue.Type;
		BlockFaceFlag front = BlockFaceFlags.FrontSidesFromPosition(new Vector3i(_x, _y, _z), _entity.GetPosition());
		return type > 0 && Block.Blocks[type].CanGrowByAttack(foundBlockValue, front) > 0.5f;
	}

	/// <summary>
	/// Runs the full scan toward the current target yaw and discards the angle, offset and block;
	/// EAIApproachAndAttackTarget uses the result when a finished path leaves it deciding whether
	/// the entity keeps looking at its target.
	/// </summary>
	public static bool CheckForFoundBreakBlock(LivingEntity theEntity)
	{
		float attackAngle;
		Vector3i attackAddPos;
		BlockValue attackBlockValue;
		return EAIBreakBlock.CheckForFoundBreakBlock(theEntity, EAIBreakBlock.GetYawAngle(theEntity), out attackAngle, out attackAddPos, out attackBlockValue);
	}

	/// <summary>
	/// Probes cells in a fixed order and stops at the first hit: above the head in its own column,
	/// its own cell, then one and two steps ahead along the yaw (upper cell first), then
	/// single-axis steps. attackAddPos is the hit's offset from the entity's cell, and attackAngle
	/// is 0 for upper cells, -65 for its own cell and -45 for lower cells ahead. When nothing is
	/// found, the outputs hold the last cell tried.
	/// </summary>
	public static bool CheckForFoundBreakBlock(LivingEntity theEntity, float yawAngle, out float attackAngle, out Vector3i attackAddPos, out BlockValue attackBlockValue)
	{
		int x = MathUtil.FloorToInt(theEntity.PosX);
		// Adding 0.5 before flooring moves an entity that is half a block or more into a cell up
		// to that cell's index; PosY 10.6 gives 11.1, so y = 11.
		int y = MathUtil.FloorToInt(theEntity.PosY + 0.5f);
		int z = MathUtil.FloorToInt(theEntity.PosZ);
		attackAddPos = new Vector3i(0, 1, 0);
		bool found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x, y + 1, z, out attackBlockValue);
		attackAngle = 0f;
		if (!found)
		{
			attackAddPos = new Vector3i(0, 0, 0);
			found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x, y, z, out attackBlockValue);
			attackAngle = -65f;
		}
		if (!found)
		{
			int stepX = 0;
			int stepZ = 0;
			// dirX and dirZ are a sine and a cosine of the same angle, so they form a unit-length
			// horizontal direction and at least one of them exceeds 0.1, giving at least one
			// nonzero step.
			float dirX = -Mathf.Sin(yawAngle * 0.0175f - Mathf.PI);
			float dirZ = -Mathf.Cos(yawAngle * 0.0175f - Mathf.PI);
			// A component of 0.1 or less gives no step on that axis; dirX 0.05 and dirZ -0.99 give
			// stepX 0 and stepZ -1, so diagonal steps are taken only when both axes clearly take
			// part in the heading.
			if (Mathf.Abs(dirX) > 0.1f)
			{
				stepX = (int)Mathf.Sign(dirX);
			}
			if (Mathf.Abs(dirZ) > 0.1f)
			{
				stepZ = (int)Mathf.Sign(dirZ);
			}
			attackAddPos = new Vector3i(stepX, 1, stepZ);
			found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + stepX, y + 1, z + stepZ, out attackBlockValue);
			attackAngle = 0f;
			if (!found)
			{
				attackAddPos = new Vector3i(stepX, 0, stepZ);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + stepX, y, z + stepZ, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found)
			{
				attackAddPos = new Vector3i(2 * stepX, 1, 2 * stepZ);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + 2 * stepX, y + 1, z + 2 * stepZ, out attackBlockValue);
				attackAngle = 0f;
			}
			if (!found)
			{
				attackAddPos = new Vector3i(2 * stepX, 0, 2 * stepZ);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + 2 * stepX, y, z + 2 * stepZ, out attackBlockValue);
				attackAngle = -45f;
			}
			// The remaining probes test the X and Z parts of a diagonal heading on their own.
			if (!found)
			{
				attackAddPos = new Vector3i(stepX, 0, 0);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + stepX, y, z, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found)
			{
				attackAddPos = new Vector3i(2 * stepX, 1, 0);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x + 2 * stepX, y + 1, z, out attackBlockValue);
				attackAngle = 0f;
			}
			if (!found)
			{
				attackAddPos = new Vector3i(0, 0, stepZ);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x, y, z + stepZ, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found)
			{
				attackAddPos = new Vector3i(0, 1, 2 * stepZ);
				found = EAIBreakBlock.CheckForBreakBlockAt(theEntity, x, y + 1, z + 2 * stepZ, out attackBlockValue);
				attackAngle = 0f;
			}
		}
		return found;
	}

	/// <summary>
	/// Yaw toward the live target entity when there is one, otherwise toward the position
	/// EntityAITask.GetTargetPos gives.
	/// </summary>
	private static float GetYawAngle(LivingEntity theEntity)
	{
		if (theEntity.getEntityTarget() != null)
		{
			return theEntity.YawForTarget(theEntity.getEntityTarget());
		}
		return theEntity.YawForTarget(EntityAITask.GetTargetPos(theEntity));
	}

	/// <summary>
	/// Returns whether the EntityAIBase should begin execution.
	/// </summary>
	public override bool ShouldExecute()
	{
		// Scans only when the entity has a target, steers by path, has no unfinished path to
		// follow (unless CodeBreakDoors is set) and is not moving forward or strafing.
		if (!EntityAITask.EntityHasTarget(this.entity) || !this.entity.navigatesByPath)
		{
			return false;
		}
		PathFollower path = this.entity.getNavigator().GetCurrentPath();
		if (path != null && !path.IsFinished() && !this.entity.CodeBreakDoors)
		{
			return false;
		}
		if (Mathf.Abs(this.entity.moveForward) > 0.01f || Mathf.Abs(this.entity.moveStrafing) > 0.01f)
		{
			return false;
		}
		// A failed scan repeats only on every 31st call: 30 calls decrement and return false, and
		// the next one scans.
		if (this.updateTimeLimit > 0)
		{
			this.updateTimeLimit--;
			return false;
		}
		this.updateTimeLimit = 30;
		float yawAngle = EAIBreakBlock.GetYawAngle(this.entity);
		// The out parameters write straight into the fields that UpdateTask and GetDebug read, so
		// every scan, successful or not, replaces them.
		bool found = EAIBreakBlock.CheckForFoundBreakBlock(this.entity, yawAngle, out this.angle, out this.blockAddPos, out this.foundBlock);
		if (found)
		{
			// Zero lets the next ShouldExecute scan again at once while a block keeps being found.
			this.updateTimeLimit = 0;
			this.entity.SeekYaw(yawAngle, 0.2f, false);
		}
		return found;
	}

	/// <summary>
	/// Returns whether an in-progress EntityAIBase should continue executing
	/// </summary>
	public override bool CanUse()
	{
		// ShouldExecute is not a pure check here: while the task runs, it counts down, rescans and
		// may overwrite the stored block, angle and offset.
		return this.entity.navigatesByPath && (this.blockAttackTimeOut > 0 || this.ShouldExecute());
	}

	/// <summary>
	/// Updates the task
	/// </summary>
	public override void UpdateTask()
	{
		// Between swings only the cooldown moves; with 25 set after a swing, the next 25 calls
		// return here and the 26th swings again.
		if (this.blockAttackTimeOut > 0)
		{
			this.blockAttackTimeOut--;
			return;
		}
		this.blockAttackTimeOut = 25;
		this.entity.SetLookPosition(Vector3.zero);
		// The angle is a pitch that looks up; the entity's pitch looks down.
		this.entity.RotationPitch = -this.angle;
		// Stays true until ResetTask clears it.
		this.entity.IsBreakingBlocks = true;
		this.entity.Attack(false);
		this.entity.Attack(true);
	}

	/// <summary>
	/// Returns whether the EntityAIBase target is still valid.
	/// </summary>
	public override bool ShouldExecutePath(PathFollower _path)
	{
		// Returns false when the path's last point is within squared distance 2.1 of the target's
		// block, about 1.45 blocks.
		if (!EntityAITask.EntityHasTarget(this.entity))
		{
			return false;
		}
		Vector3 targetPos = EntityAITask.GetTargetPos(this.entity);
		Vector3i targetBlockPos = World.worldToBlockPos(targetPos);
		float pathEndDistanceSqr = _path.GetLastPoint().SquaredDistanceTo(targetBlockPos.x, targetBlockPos.y, targetBlockPos.z);
		if (pathEndDistanceSqr < 2.1f)
		{
			return false;
		}
		float distanceSqr = this.entity.DistanceSqrTo(targetPos.x, targetPos.y, targetPos.z);
		// With no target entity, or a target 16 or more units away (256 is 16 squared), returns
		// true only if the path ends farther from the target than the entity is now; a nearer
		// target entity always returns true.
		if (this.entity.getEntityTarget() == null || this.entity.DistanceSqrTo(targetPos.x, targetPos.y, targetPos.z) >= 256f)
		{
			return pathEndDistanceSqr > distanceSqr;
		}
		return true;
	}

	/// <summary>
	/// Resets the task
	/// </summary>
	public override void ResetTask()
	{
		// Restarts the 30-call countdown, so a newly started ShouldExecute does not scan at once;
		// the swing cooldown is left as it is.
		this.updateTimeLimit = 30;
		this.entity.IsBreakingBlocks = false;
	}

	/// <summary>
	/// Shows the offset and block stored by the last scan.
	/// </summary>
	public virtual string GetDebug()
	{
		return string.Concat(new object[]
		{
			base.ToString(),
			": (",
			this.blockAddPos,
			") ",
			this.foundBlock
		});
	}
}
