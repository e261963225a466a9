/// <summary>
/// A grid position used as a search node, carrying cost, heuristic, parent link, index and visited
/// state alongside its coordinates; its hash is the coordinates packed into one int when it is
/// constructed.
/// </summary>
public class PathNode
{
	public int X;

	public int Y;

	public int Z;

	private int hash;

	public int Index;

	public float Cost;

	public float Heuristic;

	public float TotalCost;

	public PathNode Parent;

	public bool Visited;

	public PathNode(int _x, int _y, int _z)
	{
		// An Index of -1 means the node isn't indexed yet (see IsIndexed).
		Index = -1;
		Visited = false;
		X = _x;
		Y = _y;
		Z = _z;
		hash = PackCoordinates(_x, _y, _z);
	}

	public static int PackCoordinates(int _x, int _y, int _z)
	{
		return (_y & 0xFF) | ((_x & 0x7FFF) << 8) | ((_z & 0x7FFF) << 24) | ((_x >= 0) ? 0 : int.MinValue) | ((_z >= 0) ? 0 : 32768);
	}

	public float DistanceTo(PathNode _pp)
	{
		float deltaX = _pp.X - X;
		float deltaY = _pp.Y - Y;
		float deltaZ = _pp.Z - Z;
		return MathUtil.SquareRoot(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
	}

	public override bool Equals(object _obj)
	{
		if (_obj is PathNode)
		{
			PathNode other = (PathNode)_obj;
			// The packed hash serves only as a quick reject; the X, Y and Z comparisons decide
			// equality.
			return hash == other.hash && X == other.X && Y == other.Y && Z == other.Z;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return hash;
	}

	public bool IsIndexed()
	{
		return Index >= 0;
	}

	public float SquaredDistanceTo(int _x, int _y, int _z)
	{
		int deltaX = X - _x;
		int deltaY = Y - _y;
		int deltaZ = Z - _z;
		return deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ;
	}

	public string FormatCoordinates()
	{
		return string.Empty + X + ", " + Y + ", " + Z;
	}
}
