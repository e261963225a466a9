using System.IO;

/// <summary>
/// One 4-bit value a cell of an x, y, z grid whose sides are powers of two, two cells a byte.
/// </summary>
public class SmartArray
{
	private byte[] data;

	private int xPow;

	private int yPow;

	public SmartArray(int _xPow, int _yPow, int _zPow)
	{
		xPow = _xPow;
		yPow = _yPow;
		data = new byte[(1 << (_xPow + _yPow + _zPow)) / 2];
	}

	public byte get(int _x, int _y, int _z)
	{
		int i = _x + (_y << xPow) + (_z << (xPow + yPow));
		return (byte)((data[i >> 1] >> ((i & 1) * 4)) & 15);
	}

	public void read(BinaryReader _br)
	{
		_br.Read(data, 0, data.Length);
	}
}
