using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths of the game's writable folders and small numeric helpers.
/// </summary>
public class GamePaths
{
	/// <summary>
	/// The side of a player that a hit strikes.
	/// </summary>
	public enum HitDirection
	{
		None,
		Forward,
		Back,
		Left,
		Right
	}

	/// <summary>
	/// The side of a player looking along _look that a hit travelling along _dir strikes: one that
	/// travels the way the player looks strikes its back.
	/// </summary>
	public static HitDirection GetHitDirection(Vector3 _look, Vector3 _dir, Vector3 _up)
	{
		if (_dir == Vector3.zero)
		{
			return HitDirection.None;
		}
		float forward = Vector3.Dot(_look, _dir);
		float side = Vector3.Dot(Vector3.Cross(_up, _look), _dir);
		if (Mathf.Abs(forward) >= Mathf.Abs(side))
		{
			return forward > 0f ? HitDirection.Back : HitDirection.Forward;
		}
		return side > 0f ? HitDirection.Left : HitDirection.Right;
	}

	/// <summary>
	/// Floors to the next lower integer, also for negative values: -0.5 gives -1.
	/// </summary>
	public static int FloorToInt(double _v)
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
	/// Field _n (from 0) of _s split at _separator, such as the port of "127.0.0.1:25000"; empty
	/// when _s has no such field.
	/// </summary>
	public static string GetSplitField(char _separator, string _s, int _n)
	{
		string[] parts = _s.Split(_separator);
		return _n < parts.Length ? parts[_n] : string.Empty;
	}

	/// <summary>
	/// A host list field as it is shown; nothing in the game says how to change it.
	/// </summary>
	public static string ln(string _s)
	{
		return _s;
	}

	/// <summary>
	/// The tile of a texture _n blocks wide for the coordinate _v: 0.._n-1, also for negative _v.
	/// </summary>
	public static float FloorMod(float _v, int _n)
	{
		return ((FloorToInt(_v) % _n) + _n) % _n;
	}

	/// <summary>
	/// Min is the smaller and Max the larger of two values: two blocks hold together as strongly
	/// as the weaker glue of the two.
	/// </summary>
	public static int Min(int _a, int _b)
	{
		return Math.Min(_a, _b);
	}

	public static float Min(float _a, float _b)
	{
		return Math.Min(_a, _b);
	}

	public static float Max(float _a, float _b)
	{
		return Math.Max(_a, _b);
	}

	/// <summary>
	/// Puts the object and its children on the layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject _go, int _layer)
	{
		_go.layer = _layer;
		foreach (Transform child in _go.transform)
		{
			SetLayerRecursively(child.gameObject, _layer);
		}
	}

	/// <summary>
	/// How far left a number's label moves so that numbers stand right-aligned: the width of a
	/// digit for each digit after the first.
	/// </summary>
	public static float GetDigitOffset(int _value, float _digitWidth)
	{
		return -(_value.ToString().Length - 1) * _digitWidth;
	}
}
