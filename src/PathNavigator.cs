/*
 * Turns path requests into movement for one entity. CreatePathTo and CreatePathToEntity search the
 * world for a path, or for a shorter path toward the goal when it lies beyond maxPathLength.
 * SetPath installs the path and records a baseline for stuck detection. Each OnUpdateNavigation
 * call advances along currentPath, skipping points already reached or reachable in a straight
 * line. It clears the path if the entity barely moved over 100 ticks, then passes the next point
 * to the entity's MoveHelper.
 */
using UnityEngine;
using System;

public class PathNavigator
{
	private LivingEntity entity;
	private World world;
	private PathFollower currentPath;
	private float speed;
	/// <summary>
	/// Kept squared so that distance checks compare against DistanceSqrTo without a square root.
	/// </summary>
	private float maxPathLengthSqr;
	private float maxPathLength;
	private bool avoidSun;
	/// <summary>
	/// totalTicks counts OnUpdateNavigation calls, while ticksAtLastPos and lastPosCheck hold the
	/// tick and position of the last stuck check.
	/// </summary>
	private int totalTicks;
	private int ticksAtLastPos;
	private Vector3 lastPosCheck;
	private bool canOpenDoors;
	private bool canBreakDoors;
	private bool avoidsWater;
	private bool canSwim;

	public PathNavigator(LivingEntity _entityAlive, World _world, float _maxPathLength)
	{
		avoidSun = false;
		lastPosCheck = new Vector3(0f, 0f, 0f);
		canOpenDoors = true;
		canBreakDoors = false;
		avoidsWater = false;
		canSwim = false;
		entity = _entityAlive;
		world = _world;
		maxPathLength = _maxPathLength;
		maxPathLengthSqr = _maxPathLength * _maxPathLength;
	}

	public void SetAvoidsWater(bool _b)
	{
		avoidsWater = _b;
	}

	public bool GetAvoidsWater()
	{
		return avoidsWater;
	}

	public void SetCanBreakDoors(bool _b)
	{
		canBreakDoors = _b;
	}

	public void SetCanOpenDoors(bool _b)
	{
		canOpenDoors = _b;
	}

	public bool GetCanBreakDoors()
	{
		return canBreakDoors;
	}

	public void SetAvoidSun(bool _b)
	{
		avoidSun = _b;
	}

	public void SetPathSpeed(float _speed)
	{
		speed = _speed;
	}

	public void SetCanSwim(bool _b)
	{
		canSwim = _b;
	}

	public PathFollower CreatePathTo(float _x, float _y, float _z)
	{
		// An entity that is neither on the ground nor swimming in liquid gets no path.
		if (!CanNavigate())
		{
			return null;
		}

		int x = MathUtil.FloorToInt(_x);
		int z = MathUtil.FloorToInt(_z);

		PathFollower path;
        // With _maxPathLength 20 the limit is 400, so a target 30 away (900) gets a partial path
        // toward it instead of a full search.
        if (entity.DistanceSqrTo(_x, _y, _z) >= maxPathLengthSqr)
		{
            path = CreatePathTowards(new Vector3(_x, _y, _z));
		}
		else 
        {
			path = world.CreatePathTo(entity, x, (int)_y, z, maxPathLength, canOpenDoors, canBreakDoors, avoidsWater, canSwim);
		}
		return path;
	}

	public bool SetPath(PathFollower _path, float _speed)
    {
		// A null path clears the current one, which stops navigation.
		if (_path == null)
		{
			currentPath = null;
			return false;
		}

		if (!_path.Equals(currentPath))
		{
			currentPath = _path;
		}
		if (avoidSun)
		{
			RemoveSunnyPath();
		}
		WorldHelpers.DrawPathDebug(entity, currentPath, Color.yellow);

		// A path with no points, for example one trimmed to nothing by RemoveSunnyPath, still
		// becomes currentPath but reports failure.
		if (currentPath.GetPointCount() == 0)
		{
			return false;
		}

		speed = _speed;
		Vector3 posVec = GetEntityPosition();
		// Resetting the stuck-check baseline here keeps a new path from being cleared at once for
		// the previous path's lack of progress.
		ticksAtLastPos = totalTicks;
		lastPosCheck.x = posVec.x;
		lastPosCheck.y = posVec.y;
		lastPosCheck.z = posVec.z;
		return true;
	}

	public PathFollower CreatePathToEntity(LivingEntity _entity)
    {
		if (!CanNavigate())
		{
			return null;
		}

        PathFollower path;
        if (_entity.DistanceSqrTo(entity) >= maxPathLengthSqr)
		{
			path = CreatePathTowards(_entity.transform.position);
		}
		else
		{
			path = world.CreatePathTo(entity, _entity, maxPathLength, canOpenDoors, canBreakDoors, avoidsWater, canSwim);
		}
		return path;
	}

    private PathFollower CreatePathTowards(Vector3 _target)
    {
        Vector3 start = new Vector3(entity.PosX, entity.PosY, entity.PosZ);
        // The goal is a point 10 units along the straight line to the target, searched with a
        // length limit of 16.
        Vector3 end = start + (_target - start).normalized * 10f;
        Vector3i blockPos = World.worldToBlockPos(end);
        return world.CreatePathTo(entity, blockPos.x, blockPos.y, blockPos.z, 16f, canOpenDoors, canBreakDoors, avoidsWater, canSwim);
    }

	public bool TryMoveTo(float _x, float _y, float _z, float _speed)
	{
		// x and z are floored and y is truncated here, then passed to CreatePathTo as floats.
		PathFollower path = CreatePathTo(MathUtil.FloorToInt(_x), (int)_y, MathUtil.FloorToInt(_z));
		return SetPath(path, _speed);
	}

	public bool TryMoveToEntity(LivingEntity _entity, float _speed)
	{
		PathFollower path = CreatePathToEntity(_entity);
		if (path != null)
		{
			return SetPath(path, _speed);
		}
		return false;
	}

    public PathFollower GetCurrentPath()
    {
        return currentPath;
    }

	public void OnUpdateNavigation()
	{
        totalTicks++;
        // Checked again after PathFollow, because following can finish or clear the path.
        if (IsPathDone())
		{
			return;
		}

		if (CanNavigate())
		{
			PathFollow();
		}
		if (IsPathDone())
		{
			return;
		}

        // Only the next path position goes to MoveHelper, and UpdateMoveHelper later turns it into
        // steering.
        Vector3 posVec = currentPath.GetPosition(entity);
		entity.GetMoveHelper().SetMoveTo(posVec.x, posVec.y, posVec.z, speed);
	}

	private void PathFollow()
	{
		Vector3 entityPos = GetEntityPosition();
        // First finds the run of points, starting at the current index, that lie on the entity's
        // own Y level; pathLength ends at the first point on another level, so shortcuts never
        // cross a level change.
        int pathLength = currentPath.GetPointCount();
        int index = currentPath.GetIndex();
        while (true)
        {
            if (index >= currentPath.GetPointCount())
                break;
            int pointY = currentPath.GetPoint(index).Y;
            if (pointY != (int)entityPos.y)
            {
                pathLength = index;
                break;
            }

            index++;
        }

         float widthSqr = entity.width * entity.width;
         // Each point in that run lying within entity.width of the entity moves the index past it,
         // and the last such point decides; a width of 0.6 gives a widthSqr of 0.36.
         for (int i = currentPath.GetIndex(); i < pathLength; i++)
         {
             Vector3 pointPos = currentPath.GetPositionAt(entity, i);
             if ((pointPos - entityPos).sqrMagnitude < widthSqr)
             {
                 currentPath.SetIndex(i + 1);
             }
         }

         // The clearance box is the width rounded up by the height truncated plus one; for
         // example, 0.6 by 1.8 gives 1 by 2.
         int width = (int)Mathf.Ceil(entity.width);
         int height = (int)entity.height + 1;
         int depth = width;
         // Searching back from the farthest point, the first point with a clear straight line
         // becomes the index, so the corners before it are skipped.
         for (int j = pathLength - 1; j >= currentPath.GetIndex(); j--)
         {
             if (IsDirectPathClear(entityPos, currentPath.GetPositionAt(entity, j), width, height, depth))
             {
                 currentPath.SetIndex(j);
                 break;
             }
         }

         // Every 100 ticks, moving less than 1.5 blocks (2.25 squared) since the last check clears
         // the path.
         if (totalTicks - ticksAtLastPos > 100)
         {
             if ((lastPosCheck - entityPos).sqrMagnitude < 2.25)
             {
                 ClearPath();
             }

             ticksAtLastPos = totalTicks;
             lastPosCheck.x = entityPos.x;
             lastPosCheck.y = entityPos.y;
             lastPosCheck.z = entityPos.z;
         }
	}

	public bool IsPathDone()
	{
		return currentPath == null || currentPath.IsFinished();
	}

	public bool IsIdle()
	{
        // Idle also requires that PathFinderThread holds no request for this entity, so an entity
        // still waiting on the worker is not idle.
        return IsPathDone() && !PathFinderThread.Instance.IsCalculatingPath(entity.EntityId);
	}

	public void ClearPath()
	{
		currentPath = null;
	}
					
    private Vector3 GetEntityPosition()
    {
        return new Vector3(entity.PosX, GetPathableYPos(), entity.PosZ);
    }

    private int GetPathableYPos()
    {
        // Out of water, or when the entity cannot swim, the Y is the bottom of the entity box plus
        // 0.5, cast to int.
        if (!entity.IsInWater() || !canSwim)
        {
            return (int)(entity.EntityBox.minY + 0.5);
        }

        int y = (int)entity.EntityBox.minY;
        int blockID = world.GetBlock(MathUtil.FloorToInt(entity.PosX), y, MathUtil.FloorToInt(entity.PosZ)).Type;
        int count = 0;
        // Climbs to the first non-liquid block within 16 above the feet; if all 17 blocks are
        // liquid, it falls back to the feet Y.
        while (Block.Blocks[blockID].Material.IsLiquid)
        {
            y++;
            blockID = world.GetBlock(MathUtil.FloorToInt(entity.PosX), y, MathUtil.FloorToInt(entity.PosZ)).Type;
            if (++count > 16)
            {
                return (int)entity.EntityBox.minY;
            }
        }
        return y;
    }

	private bool CanNavigate()
	{
		// Because && binds tighter than ||, this means on the ground, or able to swim while in
		// water or lava.
		return entity.OnGround || canSwim && IsInLiquid();
	}

	private bool IsInLiquid()
	{
		return entity.IsInWater() || entity.IsInLava();
	}

	private void RemoveSunnyPath()
	{
		// If the entity itself stands under open sky, the path is left whole; otherwise it is cut
		// at the first point that can see the sky.
		if (world.CanBlockSeeTheSky(MathUtil.FloorToInt(entity.PosX), (int)(entity.EntityBox.minY + 0.5), MathUtil.FloorToInt(entity.PosZ)))
		{
			return;
		}
		for (int i = 0; i < currentPath.GetPointCount(); i++)
		{
			PathNode pathPoint = currentPath.GetPoint(i);
			if (world.CanBlockSeeTheSky(pathPoint.X, pathPoint.Y, pathPoint.Z))
			{
				currentPath.SetPointCount(i);
				break;
			}
		}
	}

    /// <summary>
    /// Walks the XZ grid cells from _start to _end one cell boundary at a time, and fails if any
    /// cell is not safe to stand on; the height used is taken from _start only.
    /// </summary>
    private bool IsDirectPathClear(Vector3 _start, Vector3 _end, int _sizeX, int _sizeY, int _sizeZ)
    {
        int x = MathUtil.FloorToInt(_start.x);
        int z = MathUtil.FloorToInt(_start.z);

        double dirX = _end.x - _start.x;
        double dirZ = _end.z - _start.z;
        double lengthSqr = dirX * dirX + dirZ * dirZ;
        // Points closer than 0.0001 horizontally give no direction, so they count as not clear.
        if (lengthSqr < 9.9999999999999995E-09)
        {
            return false;
        }

        double invLength = 1.0 / Math.Sqrt(lengthSqr);
        dirX *= invLength;
        dirZ *= invLength;

        // The start cell is checked with a footprint two cells wider in X and Z than the cells
        // along the way.
        _sizeX += 2;
        _sizeZ += 2;
        if (!IsSafeToStandOn(x, (int)_start.y, z, _sizeX, _sizeY, _sizeZ, _start, dirX, dirZ))
        {
            return false;
        }
        else
        {
            _sizeX -= 2;
            _sizeZ -= 2;
            // stepX is the ray distance between X boundaries and nextX the distance to the first
            // one; a zero direction component makes these infinite, so that axis never steps.
            double stepX = 1.0 / Math.Abs(dirX);
            double stepZ = 1.0 / Math.Abs(dirZ);
            double distX = x - _start.x;
            double distZ = z - _start.z;
            if (dirX >= 0.0)
                ++distX;
            if (dirZ >= 0.0)
                ++distZ;
            double nextX = distX / dirX;
            double nextZ = distZ / dirZ;
            sbyte signX = (sbyte)(dirX >= 0.0 ? 1 : -1);
            sbyte signZ = (sbyte)(dirZ >= 0.0 ? 1 : -1);
            int endX = MathUtil.FloorToInt(_end.x);
            int endZ = MathUtil.FloorToInt(_end.z);
            int remainX = endX - x;
            int remainZ = endZ - z;
            // Each pass steps along whichever axis reaches its next boundary first, until both end
            // cells are reached.
            while (remainX * signX > 0 || remainZ * signZ > 0)
            {
                if (nextX < nextZ)
                {
                    nextX += stepX;
                    x += signX;
                    remainX = endX - x;
                }
                else
                {
                    nextZ += stepZ;
                    z += signZ;
                    remainZ = endZ - z;
                }
                if (!IsSafeToStandOn(x, (int)_start.y, z, _sizeX, _sizeY, _sizeZ, _start, dirX, dirZ))
                {
                    return false;
                }
            }
        }
        return true;
    }

    private bool IsSafeToStandOn(int _x, int _y, int _z, int _sizeX, int _sizeY, int _sizeZ, Vector3 _origin, double _dirX, double _dirZ)
    {
        // The box is centred on the cell, so a size of 3 covers _x-1 to _x+1.
        int startX = _x - _sizeX / 2;
        int startZ = _z - _sizeZ / 2;
        if (!IsPositionClear(startX, _y, startZ, _sizeX, _sizeY, _sizeZ, _origin, _dirX, _dirZ))
        {
            return false;
        }
        for (int x = startX; x < startX + _sizeX; x++)
        {
            for (int z = startZ; z < startZ + _sizeZ; z++)
            {
                double dx = x + 0.5 - _origin.x;
                double dz = z + 0.5 - _origin.z;
                // Cells behind the origin, relative to the direction of travel, are ignored.
                if (dx * _dirX + dz * _dirZ < 0.0)
                {
                    continue;
                }
                int blockId = world.GetBlock(x, _y - 1, z).Type;
                // Every cell ahead needs a block with an id above zero beneath it.
                if (blockId <= 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private bool IsPositionClear(int _x, int _y, int _z, int _sizeX, int _sizeY, int _sizeZ, Vector3 _origin, double _dirX, double _dirZ)
    {
        for (int x = _x; x < _x + _sizeX; x++)
        {
            for (int y = _y; y < _y + _sizeY; y++)
            {
                for (int z = _z; z < _z + _sizeZ; z++)
                {
                    double dx = x + 0.5 - _origin.x;
                    double dz = z + 0.5 - _origin.z;
                    if (dx * _dirX + dz * _dirZ < 0.0)
                    {
                        continue;
                    }
                    BlockValue blockValue = world.GetBlock(x, y, z);
                    int key = blockValue.Type;
                    Block block = Block.Blocks[key];
                    // A cell blocks the path when it holds a block whose IsMovementBlocked returns
                    // true for this entity.
                    if (key > 0 && block.IsMovementBlocked(new Vector3i(x, y, z), blockValue, entity))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }
}
