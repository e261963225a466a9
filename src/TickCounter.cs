/// <summary>
/// Counts the world's ticks.
/// </summary>
public class TickCounter
{
	public static TickCounter Instance = new TickCounter();

	public ulong Ticks;
}
