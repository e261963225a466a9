/// <summary>
/// An axis-aligned box between its minimum and maximum corners.
/// </summary>
public class BoundingBox
{
	public float minX;

	public float minY;

	public float minZ;

	public float maxX;

	public float maxY;

	public float maxZ;

	public BoundingBox(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		minX = _minX;
		minY = _minY;
		minZ = _minZ;
		maxX = _maxX;
		maxY = _maxY;
		maxZ = _maxZ;
	}

	public static BoundingBox Create(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		return new BoundingBox(_minX, _minY, _minZ, _maxX, _maxY, _maxZ);
	}

	/// <summary>
	/// True when the two boxes overlap; touching faces do not count.
	/// </summary>
	public bool Intersects(BoundingBox _other)
	{
		return _other.maxX > minX && _other.minX < maxX && _other.maxY > minY && _other.minY < maxY && _other.maxZ > minZ && _other.minZ < maxZ;
	}

	public BoundingBox Clone()
	{
		return new BoundingBox(minX, minY, minZ, maxX, maxY, maxZ);
	}

	public void SetBounds(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		minX = _minX;
		minY = _minY;
		minZ = _minZ;
		maxX = _maxX;
		maxY = _maxY;
		maxZ = _maxZ;
	}

	public void SetBounds(BoundingBox _other)
	{
		SetBounds(_other.minX, _other.minY, _other.minZ, _other.maxX, _other.maxY, _other.maxZ);
	}

	/// <summary>
	/// Moves this box.
	/// </summary>
	public BoundingBox Move(float _x, float _y, float _z)
	{
		SetBounds(minX + _x, minY + _y, minZ + _z, maxX + _x, maxY + _y, maxZ + _z);
		return this;
	}

	/// <summary>
	/// A moved copy.
	/// </summary>
	public BoundingBox Moved(float _x, float _y, float _z)
	{
		return Clone().Move(_x, _y, _z);
	}

	/// <summary>
	/// A copy stretched by the motion: each side grows on the side it moves to.
	/// </summary>
	public BoundingBox Stretched(float _x, float _y, float _z)
	{
		return new BoundingBox(minX + System.Math.Min(_x, 0f), minY + System.Math.Min(_y, 0f), minZ + System.Math.Min(_z, 0f), maxX + System.Math.Max(_x, 0f), maxY + System.Math.Max(_y, 0f), maxZ + System.Math.Max(_z, 0f));
	}

	/// <summary>
	/// A copy grown by the amounts on both sides of each axis.
	/// </summary>
	public BoundingBox Grown(float _x, float _y, float _z)
	{
		return new BoundingBox(minX - _x, minY - _y, minZ - _z, maxX + _x, maxY + _y, maxZ + _z);
	}

	/// <summary>
	/// A copy shrunk by the amounts on both sides of each axis.
	/// </summary>
	public BoundingBox Shrunk(float _x, float _y, float _z)
	{
		return Grown(-_x, -_y, -_z);
	}

	/// <summary>
	/// How far _box may move by _d on x before it hits this box: _d, or less when the two overlap
	/// on y and z.
	/// </summary>
	public float ClipMoveX(BoundingBox _box, float _d)
	{
		if (_box.maxY <= minY || _box.minY >= maxY || _box.maxZ <= minZ || _box.minZ >= maxZ)
		{
			return _d;
		}
		if (_d > 0f && _box.maxX <= minX)
		{
			return System.Math.Min(_d, minX - _box.maxX);
		}
		if (_d < 0f && _box.minX >= maxX)
		{
			return System.Math.Max(_d, maxX - _box.minX);
		}
		return _d;
	}

	public float ClipMoveY(BoundingBox _box, float _d)
	{
		if (_box.maxX <= minX || _box.minX >= maxX || _box.maxZ <= minZ || _box.minZ >= maxZ)
		{
			return _d;
		}
		if (_d > 0f && _box.maxY <= minY)
		{
			return System.Math.Min(_d, minY - _box.maxY);
		}
		if (_d < 0f && _box.minY >= maxY)
		{
			return System.Math.Max(_d, maxY - _box.minY);
		}
		return _d;
	}

	public float ClipMoveZ(BoundingBox _box, float _d)
	{
		if (_box.maxX <= minX || _box.minX >= maxX || _box.maxY <= minY || _box.minY >= maxY)
		{
			return _d;
		}
		if (_d > 0f && _box.maxZ <= minZ)
		{
			return System.Math.Min(_d, minZ - _box.maxZ);
		}
		if (_d < 0f && _box.minZ >= maxZ)
		{
			return System.Math.Max(_d, maxZ - _box.minZ);
		}
		return _d;
	}
}
