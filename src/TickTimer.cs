/// <summary>
/// The world's tick timer: partialTick is how much of the current tick has passed, 0..1.
/// </summary>
public class TickTimer
{
	public float partialTick;
}
