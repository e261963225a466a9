/// <summary>
/// The game's rules and state (game mode, rounds), as the world is given it; none when only the
/// world is edited or generated.
/// </summary>
public interface IGameStateManager
{
	/// <summary>
	/// The game's state follows GameStats, as the server sent it.
	/// </summary>
	void OnUpdateTick();
}
