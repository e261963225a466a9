/// <summary>
/// Registers the block's world position as a player start point when it is placed, and unregisters
/// that same position when it is removed.
/// </summary>
public class BlockPlayerStartPoint : Block
{
	public BlockPlayerStartPoint()
	{
	}

	public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
        world.AddPlayerStartPoint(new Vector3i(_x, _y, _z));
	}

	public override void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
        world.RemovePlayerStartPoint(new Vector3i(_x, _y, _z));
	}
}
