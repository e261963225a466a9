/// <summary>
/// Counts the world's ticks.
/// </summary>
public class cl004d
{
	public static cl004d Instance = new cl004d();

	public ulong fd000a;
}
