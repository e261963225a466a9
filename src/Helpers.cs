using System;
using System.IO;
using UnityEngine;

public class Helpers
{
	/// <summary>
	/// The folder of the data the game ships with, such as "Data/Config".
	/// </summary>
	public static string PlatformDataFolder(string _subFolder)
	{
		return Application.dataPath + "/" + _subFolder;
	}

	/// <summary>
	/// The files of a folder that match the pattern, as FileInfo objects.
	/// </summary>
	public static object[] FindFiles(string _directory, string _pattern)
	{
		return new DirectoryInfo(_directory).GetFiles(_pattern);
	}

	/// <summary>
	/// Strings come unchanged: nothing here is encoded.
	/// </summary>
	/// <summary>
	/// A vector written "x, y, z".
	/// </summary>
	public static Vector3 ParseVector3(string _s)
	{
		string[] parts = _s.Split(',');
		return new Vector3(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The password as it is kept: its SHA-256 hash, in base 64.
	/// </summary>
	public static string HashPassword(string _password)
	{
		using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
		{
			return Convert.ToBase64String(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_password)));
		}
	}

	public static string DecryptString(char[] _s)
	{
		return new string(_s);
	}

	public static string decrypt(string _s)
	{
		return _s;
	}

	/// <summary>
	/// A time in milliseconds as a number with decimals.
	/// </summary>
	public static float md0045(long _milliseconds)
	{
		return _milliseconds;
	}

	/// <summary>
	/// The folder of what the game writes, such as the bundles it downloads.
	/// </summary>
	public static string PersistentDataFolder()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// An asset's name comes unchanged: nothing here is encoded.
	/// </summary>
	public static string md0011(string _s)
	{
		return _s;
	}

	/// <summary>
	/// A number written with a point; 0 for a blank or other text.
	/// </summary>
	public static float ParseFloat(string _s)
	{
		float value;
		return float.TryParse(_s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0f;
	}
}
