/*
 * Represents one block cell on a path, with search flags, cost fields and an optional sub-block
 * offset. Points come from a shared pool through Allocate and start with one reference. They go
 * back to the pool when Release brings the count to zero, and Construct resets the search fields
 * when a pooled object is reused. StoreModifier creates per-face variants of a point that share
 * its cell but carry a shift; these are released together with their owner.
 */
using UnityEngine;

/// <summary>
/// A pooled, reference-counted point on a path.
/// </summary>
public class PathPoint
{
	public int x;

	public int y;

	public int z;

	/// <summary>
	/// Sub-block shift added by getCenter; StoreModifier sets it on modifier points.
	/// </summary>
	public Vector3 offset;

	private int hash;

	/// <summary>
	/// Set to -1 by Construct; isAssigned treats any value from 0 up as set.
	/// </summary>
	public int index;

	public float costFromStart;

	public float costToNext;

	public float costToTarget;

	public PathPoint previous;

	public bool visited;

	public bool hasProjectedLocation;

	public bool stepUp;

	public bool isBlocked;

	public float penalty;

	/// <summary>
	/// Cached by ProjectToGround only after a ground hit, which hasProjectedLocation marks.
	/// </summary>
	public Vector3 projectedLocation;

	/// <summary>
	/// Up to six face variants indexed by the BlockFace value, created on demand by StoreModifier
	/// and released together with this point.
	/// </summary>
	private PathPoint[] modifiers;

	private int refCount;

	public PathPoint()
	{
	}

	/// <summary>
	/// Shared by every caller of Allocate and Release; every access locks on it.
	/// </summary>
	private static DynamicObjectPool<PathPoint> pool = new DynamicObjectPool<PathPoint>(64);

	public PathPoint Construct(int _x, int _y, int _z)
	{
		this.index = -1;
		this.visited = false;
		this.stepUp = false;
		this.isBlocked = false;
		this.penalty = 0f;
		this.x = _x;
		this.y = _y;
		this.z = _z;
		this.hash = PathPoint.makeHash(_x, _y, _z);
		this.offset = Vector3.zero;
		// A fresh point starts with one reference held by whoever allocated it, so one Release
		// returns it to the pool.
		this.refCount = 1;
		this.hasProjectedLocation = false;
		return this;
	}

	public static PathPoint Allocate(int _x, int _y, int _z)
	{
		lock (PathPoint.pool)
		{
			return PathPoint.pool.Allocate().Construct(_x, _y, _z);
		}
	}

	public void Reference()
	{
		this.refCount++;
	}

	public void Release()
	{
		// Releasing a point whose count is already zero throws instead of freeing it twice.
		if (this.refCount == 0)
		{
			throw new System.Exception("Error pathpoint released too many times!");
		}
		if (--this.refCount == 0)
		{
			if (this.modifiers != null)
			{
				foreach (PathPoint modifier in this.modifiers)
				{
					if (modifier != null)
					{
						modifier.Release();
					}
				}
				this.modifiers = null;
			}
			// Clearing previous and the modifiers before freeing stops the pooled object from
			// keeping other points reachable.
			this.previous = null;
			lock (PathPoint.pool)
			{
				PathPoint.pool.Free(this);
			}
		}
	}

	public static int makeHash(int _x, int _y, int _z)
	{
		// Packs y into bits 0-7 and x into bits 8-22, places z from bit 24, and sets bit 31 for
		// negative x and bit 15 for negative z. Equals still compares coordinates, so a shared
		// hash never makes two cells equal.
		return (_y & 255) | (_x & 32767) << 8 | (_z & 32767) << 24 | (_x >= 0 ? 0 : int.MinValue) | (_z >= 0 ? 0 : 32768);
	}

	/// <summary>
	/// Distance to another point, with height offsets weighted five times.
	/// </summary>
	public float distanceTo(PathPoint _pp)
	{
		float dx = _pp.x - this.x;
		float dy = _pp.y - this.y;
		float dz = _pp.z - this.z;
		// For points 3 and 4 apart in X and Z whose offsets differ by 0.2 in Y, the weighted term
		// is 1 and the result is sqrt(26), about 5.10.
		float dOffset = (_pp.offset.y - this.offset.y) * 5f;
		return Mathf.Sqrt(dx * dx + dy * dy + dz * dz + dOffset * dOffset);
	}

	/// <summary>
	/// Horizontal distance to another point.
	/// </summary>
	public float distanceToXZ(PathPoint _pp)
	{
		float dx = _pp.x - this.x;
		float dz = _pp.z - this.z;
		return Mathf.Sqrt(dx * dx + dz * dz);
	}

	public override bool Equals(object _obj)
	{
		if (_obj is PathPoint)
		{
			PathPoint other = (PathPoint)_obj;
			return this.hash == other.hash && this.x == other.x && this.y == other.y && this.z == other.z;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return this.hash;
	}

	public bool isAssigned()
	{
		return this.index >= 0;
	}

	public float distanceSquaredTo(int _x, int _y, int _z)
	{
		int dx = this.x - _x;
		int dy = this.y - _y;
		int dz = this.z - _z;
		return dx * dx + dy * dy + dz * dz;
	}

	public Vector3 getCenter(Entity entity)
	{
		// Adds half the entity footprint rounded down to whole blocks: width 0.6 gives (int)1.6 =
		// 1, so 0.5; width 1.2 gives 2, so 1.0.
		double px = this.x + (int)(entity.width + 1f) * 0.5;
		double py = this.y;
		double pz = this.z + (int)(entity.depth + 1f) * 0.5;
		if (this.stepUp)
		{
			py++;
		}
		return new Vector3((float)px + this.offset.x, (float)py + this.offset.y, (float)pz + this.offset.z);
	}

	public Vector3 ProjectToGround(Entity entity)
	{
		// Only a successful ground hit is cached; after a miss the plain center is returned and
		// the cast is tried again on the next call.
		if (this.hasProjectedLocation)
		{
			return this.projectedLocation;
		}
		Vector3 origin = this.getCenter(entity);
		origin.y++;
		RaycastHit hit;
		// Casts a sphere of half the entity width down up to 2 units, from one unit above the
		// center, against the terrain layer only; the result lies the hit distance plus the radius
		// below the origin, at the sphere's lowest point when it touches.
		if (Physics.SphereCast(origin, entity.width * 0.5f, new Vector3(0f, -1f, 0f), out hit, 2f, 1 << Constants.LayerTerrain))
		{
			this.projectedLocation = origin + new Vector3(0f, -1f, 0f) * (hit.distance + entity.width * 0.5f);
			this.hasProjectedLocation = true;
		}
		else
		{
			this.projectedLocation = this.getCenter(entity);
		}
		return this.projectedLocation;
	}

	public PathPoint StoreModifier(BlockFace crossingFace, Vector3 shift)
	{
		// Without a shift or a crossing face the point itself is returned; otherwise the variant
		// for that face is reused or allocated, and null means that variant was already visited.
		if (shift != Vector3.zero && crossingFace != BlockFace.None)
		{
			if (this.modifiers == null)
			{
				this.modifiers = new PathPoint[6];
			}
			int face = (byte)crossingFace;
			if (this.modifiers[face] == null)
			{
				this.modifiers[face] = PathPoint.Allocate(this.x, this.y, this.z);
			}
			if (this.modifiers[face].visited)
			{
				return null;
			}
			// A reused variant has its shift replaced by the newest one.
			this.modifiers[face].offset = shift;
			return this.modifiers[face];
		}
		return this;
	}

	public string toString()
	{
		return string.Concat(new object[]
		{
			string.Empty,
			this.x,
			", ",
			this.y,
			", ",
			this.z
		});
	}
}
