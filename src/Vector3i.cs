/*
 * Integer three-component vector with component-wise arithmetic, field-by-field equality, and a
 * hash built from all three fields, so equal vectors hash alike. Mixing with a float or a Vector3
 * yields a Vector3, while int scaling and adding keep ints.
 */
using System;
using UnityEngine;

/// <summary>
/// A block position: three ints.
/// </summary>
[Serializable]
public struct Vector3i
{
	public int x;

	public int y;

	public int z;

	public static Vector3i zero = new Vector3i(0, 0, 0);

	public static Vector3i one = new Vector3i(1, 1, 1);

	public static Vector3i up = new Vector3i(0, 1, 0);

	public Vector3i(int _x, int _y, int _z)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
	}

	/// <summary>
	/// Truncates each coordinate toward zero.
	/// </summary>
	public Vector3i(float _x, float _y, float _z) : this((int)_x, (int)_y, (int)_z)
	{
	}

	/// <summary>
	/// Like the float constructor, this truncates, so a point just below zero lands on 0: (-0.5,
	/// 1.9, 2) becomes (0, 1, 2), not (-1, 1, 2).
	/// </summary>
	public Vector3i(Vector3 _v) : this((int)_v.x, (int)_v.y, (int)_v.z)
	{
	}

	public Vector3 ToVector3()
	{
		return new Vector3(this.x, this.y, this.z);
	}

	public float GetDistanceSquared(int _x, int _y, int _z)
	{
		// Differences are taken in ints and squared as floats: from (1, 2, 3) to (4, 6, 3) gives 9
		// + 16 + 0 = 25.
		float dx = this.x - _x, dy = this.y - _y, dz = this.z - _z;
		return dx * dx + dy * dy + dz * dz;
	}

	public static Vector3i operator +(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
	}

	public static Vector3i operator -(Vector3i _a, Vector3i _b)
	{
		return new Vector3i(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
	}

	public static Vector3i operator *(int _f, Vector3i _a)
	{
		return new Vector3i(_f * _a.x, _f * _a.y, _f * _a.z);
	}

	public static UnityEngine.Vector3 operator *(Vector3i _a, float _f)
	{
		return new UnityEngine.Vector3(_a.x * _f, _a.y * _f, _a.z * _f);
	}

	public static UnityEngine.Vector3 operator -(Vector3i _a, UnityEngine.Vector3 _b)
	{
		return _a.ToVector3() - _b;
	}

	public static bool operator ==(Vector3i _a, Vector3i _b)
	{
		return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
	}

	public static bool operator !=(Vector3i _a, Vector3i _b)
	{
		return !(_a == _b);
	}

	public override bool Equals(object _o)
	{
		return _o is Vector3i && this == (Vector3i)_o;
	}

	public override int GetHashCode()
	{
		return this.x * 8976890 + this.y * 981131 + this.z;
	}

	public override string ToString()
	{
		return "(" + this.x + ", " + this.y + ", " + this.z + ")";
	}
}
