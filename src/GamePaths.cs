using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the game's writable folders and small numeric helpers.
/// </summary>
public class GamePaths
{
	/// <summary>
	/// Floors to the next lower integer, also for negative values: -0.5 gives -1.
	/// </summary>
	public static int lu(double _v)
	{
		return (int)Math.Floor(_v);
	}

	/// <summary>
	/// The writable game folder _subFolder, such as "Data/Worlds", under
	/// Application.persistentDataPath; it is made when missing.
	/// </summary>
	public static string GetPath(string _subFolder)
	{
		string path = Application.persistentDataPath + "/" + _subFolder;
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>
	/// Field _n (from 0) of _s split at _separator, such as the port of "127.0.0.1:25000".
	/// </summary>
	public static string ls(char _separator, string _s, int _n)
	{
		return _s.Split(_separator)[_n];
	}

	/// <summary>
	/// A host list field as it is shown; nothing in the game says how to change it.
	/// </summary>
	public static string ln(string _s)
	{
		return _s;
	}
}
