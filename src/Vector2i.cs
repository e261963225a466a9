/*
 * Two-int value type compared field by field; equal values give equal hashes, so it can key
 * dictionaries.
 */
using System;

/// <summary>
/// Two ints, such as a chunk position or a size.
/// </summary>
[Serializable]
public struct Vector2i
{
	public int x;

	public int y;

	public static Vector2i zero = new Vector2i(0, 0);

	public Vector2i(int _x, int _y)
	{
		this.x = _x;
		this.y = _y;
	}

	public static bool operator ==(Vector2i _a, Vector2i _b)
	{
		return _a.x == _b.x && _a.y == _b.y;
	}

	public static bool operator !=(Vector2i _a, Vector2i _b)
	{
		return !(_a == _b);
	}

	public override bool Equals(object _o)
	{
		// Only a boxed Vector2i can be equal; any other object, null included, gives false.
		return _o is Vector2i && this == (Vector2i)_o;
	}

	public override int GetHashCode()
	{
		return this.x * 8976890 + this.y;
	}

	public override string ToString()
	{
		return "(" + this.x + ", " + this.y + ")";
	}
}
