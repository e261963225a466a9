using System.Collections.Generic;
using System.IO;

/// <summary>
/// Where saved chunks are kept in a folder: the keys found there, and a stream to read or write
/// one chunk.
/// </summary>
public abstract class RegionFileAccessAbstract
{
	public static string MakeFilename(int _x, int _z)
	{
		return "r." + _x + "." + _z;
	}

	public abstract void ReadDirectory(string _dir, HashSet<long> _keys);

	public abstract Stream GetInputStream(string _dir, int _x, int _z);

	public abstract Stream GetOutputStream(string _dir, int _x, int _z);

	public abstract void Remove(string _dir, int _x, int _z);

	public abstract void Close();
}
