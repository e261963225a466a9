/// <summary>
/// The world's tick timer: CF1AA is how much of the current tick has passed, 0..1.
/// </summary>
public class TickTimer
{
	public float CF1AA;
}
