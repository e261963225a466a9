using System.IO;

/// <summary>
/// The ints of NetConnection's stream frames, four bytes low first.
/// </summary>
public class NetworkUtils
{
	public static int readInt(Stream _stream)
	{
		byte[] buf = new byte[4];
		for (int read = 0; read < 4; )
		{
			int n = _stream.Read(buf, read, 4 - read);
			if (n <= 0)
			{
				throw new EndOfStreamException();
			}
			read += n;
		}
		return System.BitConverter.ToInt32(buf, 0);
	}

	public static void writeInt(Stream _stream, int _value)
	{
		_stream.Write(System.BitConverter.GetBytes(_value), 0, 4);
	}
}
