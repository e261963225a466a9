/// <summary>
/// What a package sent to every client tells of.
/// </summary>
public enum NetworkNotificationType
{
	TileEntitiyChanged,
	BlocksChanged,
	ClientsInfo,
	Effects,
	GameStateChanged
}
