/*
 * Base for door tasks. It fires when the entity is blocked horizontally while following a path
 * that may break doors, and finds a door or window block one above a nearby path point. The cell
 * and block found are kept in doorPosX/Y/Z and targetDoor for subclasses. StartExecuting records
 * the offset to the door's center, and the task ends once that offset flips direction.
 */
using UnityEngine;

public abstract class EntityAIDoorInteract : EntityAITask
{
	protected int doorPosX;

	protected int doorPosY;

	protected int doorPosZ;

	protected BlockDoor targetDoor;

	private bool hasPassedDoor;

	private float startOffsetX;

	private float startOffsetZ;

	public EntityAIDoorInteract()
	{
	}

	public override bool ShouldExecute()
	{
		if (!this.entity.CollidedHorizontally)
		{
			return false;
		}
		PathNavigator navigator = this.entity.getNavigator();
		PathFollower path = navigator.GetCurrentPath();
		// Stops here if navigator.GetCanBreakDoors() returns false.
		if ((path == null) || (path.IsFinished()) || !navigator.GetCanBreakDoors())
		{
			return false;
		}
		// Scans path points up to two past the current index, capped at the point count; e.g.
		// index 3 of 10 scans points 0 to 4.
		for (int i = 0; i < Mathf.Min(path.GetIndex() + 2, path.GetPointCount()); ++i)
		{
			PathNode point = path.GetPoint(i);
			this.doorPosX = point.X;
			this.doorPosY = point.Y + 1;
			this.doorPosZ = point.Z;
			
			//zombies should only try to attack doors when they are near them
			if (this.entity.DistanceSqrTo(this.doorPosX, this.entity.PosY, this.doorPosZ) > 1.5F*1.5F)
			{
				continue;
			}

			this.targetDoor = getInteractableDoor(this.doorPosX, this.doorPosY, this.doorPosZ);
			if (this.targetDoor != null)
			{
				return true;
			}
		}
		// If no path point qualifies, the block one above the entity's position is tried instead.
		this.doorPosX = MathUtil.FloorToInt(this.entity.PosX);
		this.doorPosY = MathUtil.FloorToInt(this.entity.PosY + 1.0F);
		this.doorPosZ = MathUtil.FloorToInt(this.entity.PosZ);
		this.targetDoor = getInteractableDoor(this.doorPosX, this.doorPosY, this.doorPosZ);
		
		return this.targetDoor != null;
	}

	public override bool CanUse()
	{
		return !this.hasPassedDoor;
	}

	public override void StartExecuting()
	{
		this.hasPassedDoor = false;
		this.startOffsetX = this.doorPosX + 0.5F - this.entity.PosX;
		this.startOffsetZ = this.doorPosZ + 0.5F - this.entity.PosZ;
	}

	public override void UpdateTask()
	{
		float dirX = this.doorPosX + 0.5F - this.entity.PosX;
		float dirZ = this.doorPosZ + 0.5F - this.entity.PosZ;
		// A negative dot product means the door center now lies opposite to where it started; e.g.
		// start (1, 0) and current (-0.2, 0) give -0.2, so the door counts as passed.
		float dot = this.startOffsetX * dirX + this.startOffsetZ * dirZ;
		if (dot < 0.0F)
		{
			this.hasPassedDoor = true;
		}
	}

	protected BlockDoor getInteractableDoor(int x, int y, int z)
	{
		int blockId = this.entity.GameWorld.GetBlock(x, y, z).Type;
		if ((Block.Blocks[blockId].HasTag(BlockTags.Door) == false) && (Block.Blocks[blockId].HasTag(BlockTags.Window) == false))
		{
			return null;
		}
		
		// A block tagged as Window that is no BlockDoor gives null, as no door to interact with.
		return Block.Blocks[blockId] as BlockDoor;
	}
}
