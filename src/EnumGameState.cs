/// <summary>
/// Whether a game is still being played or has ended.
/// </summary>
public enum EnumGameState
{
	Running,
	Over
}
