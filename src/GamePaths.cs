using System;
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
}
