/*
 * Data holder for a shot's direction, strength and the index of the firing player.
 */
using UnityEngine;

public class ShotInfo
{
	public Vector3 direction;
	public int playerIdx;
	public float strength;

	public ShotInfo(Vector3 _direction, float _strength, int _playerIdx)
	{
		direction = _direction;
		playerIdx = _playerIdx;
		strength = _strength;
	}
}
