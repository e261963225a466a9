using UnityEngine;

/// <summary>
/// Counts down a fixed number of seconds of game time from its start or its last restart.
/// </summary>
public class CountdownTimer
{
	private float seconds;

	private float start;

	public CountdownTimer(float _seconds)
	{
		seconds = _seconds;
		start = Time.time;
	}

	public bool HasPassed()
	{
		return Time.time - start >= seconds;
	}

	public void Restart()
	{
		start = Time.time;
	}
}
