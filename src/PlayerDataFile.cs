/// <summary>
/// What is kept of a player between games.
/// </summary>
public class PlayerDataFile
{
}
