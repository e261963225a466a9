/*
 * Routes flooring to GamePaths and square roots to Mathf behind one static helper.
 */
using UnityEngine;

public class MathUtil
{
	public MathUtil ()
	{
	}

	public static int FloorToInt(double x)
	{ 
		return GamePaths.FloorToInt(x);
	}

	public static float SquareRoot(float _v)
	{
		return Mathf.Sqrt(_v);
	}

	public static int FloorToInt(float x)
	{
		return GamePaths.FloorToInt(x);
	}
}
