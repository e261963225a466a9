using System;
using UnityEngine;

public class GridPosition
{
	public int X, Y, Z;

	public GridPosition(int _x, int _y, int _z)
	{
		X = _x;
		Y = _y;
		Z = _z;
	}

	/// <summary>
	/// Each axis goes through GamePaths.FloorToInt, so positions built from a Vector3 and from ints compare
	/// by the same integer fields.
	/// </summary>
	public GridPosition(Vector3 _other) : this(GamePaths.FloorToInt(_other.x), GamePaths.FloorToInt(_other.y), GamePaths.FloorToInt(_other.z)) { }

	public override bool Equals(object _other)
	{
		if (_other is GridPosition)
		{
			GridPosition other = (GridPosition)_other;	// needs explicit cast, as it is an "object"
			return other.X == X && other.Y == Y && other.Z == Z;
		}
		else
		{
			return false;
		}
	}

	public override int GetHashCode()
	{
		// Only X, Y and Z feed the hash, so equal positions hash equally; overflow wraps in the
		// default unchecked context.
		return X * 8976890 + Y * 981131 + Z;
	}

	public static bool operator == (GridPosition one, GridPosition other)
	{
		// The null check comes first so that null == null is true and null == position is false
		// without calling Equals on null.
		if (ReferenceEquals(one, null))
			return ReferenceEquals(other, null);
		return one.Equals(other);
	}

	public static bool operator != (GridPosition one, GridPosition other)
	{
		return !(one == other);
	}
}
