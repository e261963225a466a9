using UnityEngine;

/// <summary>
/// Positions on the wire are in 1/32 blocks, floored like the entity tracker's.
/// </summary>
public class NetPositionUtils
{
	public static Vector3i ToServerPos(Vector3 _pos)
	{
		return new Vector3i(Mathf.FloorToInt(_pos.x * 32f), Mathf.FloorToInt(_pos.y * 32f), Mathf.FloorToInt(_pos.z * 32f));
	}
}
