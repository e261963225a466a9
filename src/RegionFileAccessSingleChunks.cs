/*
 * Maps chunk coordinates to one file each. No handle is kept open, so callers own the streams they
 * get and must close them, and Close has nothing to release.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One file a chunk: r.X.Z.ttc in the folder.
/// </summary>
public class RegionFileAccessSingleChunks : RegionFileAccessAbstract
{
	private static string FileName(string _dir, int _x, int _z)
	{
		return _dir + "/" + MakeFilename(_x, _z) + RegionFileCache.cChunkFileExt;
	}

	public override void ReadDirectory(string _dir, HashSet<long> _keys)
	{
		if (_dir == null || !Directory.Exists(_dir))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(_dir, "r.*" + RegionFileCache.cChunkFileExt))
		{
			string[] parts = Path.GetFileNameWithoutExtension(file).Split('.');
			int x, z;
			// Only names of three dot-separated parts with integer coordinates count: r.-3.5 adds
			// the key for (-3, 5), and other files are skipped.
			if (parts.Length == 3 && int.TryParse(parts[1], out x) && int.TryParse(parts[2], out z))
			{
				_keys.Add(WorldChunkCache.makeKey(x, z));
			}
		}
	}

	public override Stream GetInputStream(string _dir, int _x, int _z)
	{
		string file = FileName(_dir, _x, _z);
		return File.Exists(file) ? File.OpenRead(file) : null;
	}

	public override Stream GetOutputStream(string _dir, int _x, int _z)
	{
		Directory.CreateDirectory(_dir);
		// File.Create overwrites an existing chunk file.
		return File.Create(FileName(_dir, _x, _z));
	}

	public override void Remove(string _dir, int _x, int _z)
	{
		File.Delete(FileName(_dir, _x, _z));
	}

	public override void Close()
	{
	}
}
