/// <summary>
/// Counts its time in seconds down, on the clock, from its start or its last Restart.
/// </summary>
public class CountdownTimer
{
	private float seconds;

	private System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();

	public CountdownTimer(float _seconds)
	{
		seconds = _seconds;
	}

	public bool HasPassed()
	{
		return watch.Elapsed.TotalSeconds >= seconds;
	}

	public void Restart()
	{
		watch.Restart();
	}
}
