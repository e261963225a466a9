/// <summary>
/// What a player sees of the world's chunks: the map of those it saw (mapDatabase).
/// </summary>
public class ChunkObserver
{
	public MapDatabase mapDatabase = new MapDatabase();
}
