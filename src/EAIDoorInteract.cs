using UnityEngine;

/// <summary>
/// Allow entities to interact with doors in their vicinity.
/// </summary>
public abstract class EAIDoorInteract : EAIBase
{
	protected Vector3i doorPos;

	protected BlockDoor targetDoor;

	protected Block targetBlock;

	private bool done;

    public EAIDoorInteract()
	{
	}

	public override bool CanExecute()
	{
        if (!theEntity.CodeBreakDoors)
        {
            return false;
        }

        // Get path
        Legacy.PathEntity path = theEntity.getNavigator().getPath();
        if (path == null || path.isFinished() || !theEntity.getNavigator().IsBreakDoors())
        {
            return false;
        }

        // Look ahead down the path
        for (int i = 0; i < Helpers.FastMin(path.getCurrentPathIndex() + 2, path.getCurrentPathLength()); i++)
        {
            PathPoint point = path.getPathPointFromIndex(i);
            doorPos.x = point.x;
            // Tests one block above the path point first, then the point's own level.
            doorPos.y = point.y + 1;
            doorPos.z = point.z;
            if (theEntity.GetDistanceSq(doorPos.ToVector3()) > 2.3f)
            {
                continue;
            }

            targetBlock = getDoorAt(doorPos);
            if (targetBlock == null)
            {
                doorPos.y--;
                targetBlock = getDoorAt(doorPos);
            }

            targetDoor = targetBlock as BlockDoor;
            if (targetBlock != null) { return true; }
        }

        //  If that turned up nothing, see if there is a door at the entity's own position
        doorPos.x = Helpers.Fastfloor(theEntity.position.x);
        // A door in the entity's upper body block counts as well.
        doorPos.y = Helpers.Fastfloor((float)(theEntity.position.y+1));
        doorPos.z = Helpers.Fastfloor(theEntity.position.z);
        targetBlock = getDoorAt(doorPos);
        targetDoor = targetBlock as BlockDoor;
        if( targetBlock == null)
            {
            return false;
        }
        return true;
	}

	public override bool Continue()
	{
		return !this.done;
	}

	public override void Start()
	{
		this.done = false;
	}

	public override void Update()
	{
        float xOff = (doorPos.x + 0.5f) - theEntity.position.x;
        float zOff = (doorPos.z + 0.5f) - theEntity.position.z;
        float distanceSquared = (xOff * xOff) + (zOff * zOff);
        // A sum of squares is never negative, so this never sets done; the task runs until a
        // subclass stops it.
        if (distanceSquared < 0.0f)
        {
            done = true;
        }
	}

	/// <summary>
	/// Returns the door or window block at the specified position, or null if there is none.
	/// </summary>
	protected Block getDoorAt(Vector3i _pos)
	{
		int type = theEntity.world.GetBlock(_pos).type;
		// Both doors and windows count as door blocks here.
		if (!Block.list[type].HasBlockTag(BlockTags.Door) && !Block.list[type].HasBlockTag(BlockTags.Window))
		{
			return null;
		}
		return Block.list[type];
	}
}
