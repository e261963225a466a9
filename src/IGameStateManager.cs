/// <summary>
/// The game's rules and state (game mode, rounds), as the world is given it; none when only the
/// world is edited or generated.
/// </summary>
public interface IGameStateManager
{
}
