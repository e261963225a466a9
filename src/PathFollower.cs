/*
 * Moves an entity along a fixed array of path nodes by an index that callers advance. pointCount
 * starts as the array length and can be set separately. IsFinished and GetLastPoint use
 * pointCount, while GetPoint and GetPositionAt index the array directly. Two followers are equal
 * when their whole node arrays match coordinate by coordinate, whatever their indices.
 */
using UnityEngine;

public class PathFollower
{
	private PathNode[] points;

	private int currentIndex;

	private int pointCount;

	public PathFollower(PathNode[] _points)
	{
		points = _points;
		pointCount = _points.Length;
	}

	public void Advance()
	{
		currentIndex++;
	}

	public bool IsFinished()
	{
		return currentIndex >= pointCount;
	}

	public PathNode GetLastPoint()
	{
		if (pointCount > 0)
		{
			return points[pointCount - 1];
		}
		return null;
	}

	public PathNode GetPoint(int _idx)
	{
		return points[_idx];
	}

	public int GetPointCount()
	{
		return pointCount;
	}

	public void SetPointCount(int _length)
	{
		pointCount = _length;
	}

	public int GetIndex()
	{
		return currentIndex;
	}

	public void SetIndex(int _idx)
	{
		currentIndex = _idx;
	}

	public Vector3 GetPositionAt(EntityBase _entity, int _index)
	{
		// Centres the entity over the node using its footprint truncated after adding 1: a width
		// of 0.6 gives (int)1.6 = 1, so +0.5, and 1.2 gives +1.0.
		double x = points[_index].X + (int)(_entity.width + 1f) * 0.5;
		double y = points[_index].Y;
		double z = points[_index].Z + (int)(_entity.depth + 1f) * 0.5;
		return new Vector3((float)x, (float)y, (float)z);
	}

	public Vector3 GetPosition(EntityBase _entity)
	{
		return GetPositionAt(_entity, currentIndex);
	}

	public override bool Equals(object _other)
	{
		if (!(_other is PathFollower) || _other == null)
		{
			return false;
		}
		PathFollower other = (PathFollower)_other;
		if (other.points.Length != points.Length)
		{
			return false;
		}
		for (int i = 0; i < points.Length; i++)
		{
			if (points[i].X != other.points[i].X || points[i].Y != other.points[i].Y || points[i].Z != other.points[i].Z)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Sum of the node hashes, which depend only on coordinates, so equal followers hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		int hash = 0;
		if (points == null)
		{
			return 0;
		}
		foreach (PathNode point in points)
		{
			hash += point.GetHashCode();
		}
		return hash;
	}

	public bool IsAtLastPointXZ(Vector3 _vec)
	{
		PathNode lastPoint = GetLastPoint();
		if (lastPoint == null)
		{
			return false;
		}
		// The casts truncate toward zero, so an x of -0.5 matches node X 0.
		return lastPoint.X == (int)_vec.x && lastPoint.Z == (int)_vec.z;
	}
}
