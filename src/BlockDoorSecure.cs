/// <summary>
/// A door with a lock: its tile entity keeps the owner, the lock and the password.
/// </summary>
public class BlockDoorSecure : BlockDoor
{
	public override void OnBlockAddedToChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(_world, _chunk, _x, _y, _z, _blockValue);
		TileEntitySecureDoor tileEntity = new TileEntitySecureDoor(_chunk);
		tileEntity.localChunkPos = new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
		_chunk.AddTileEntity(tileEntity);
	}

	public override void OnBlockRemovedFromChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockRemovedFromChunk(_world, _chunk, _x, _y, _z, _blockValue);
		_chunk.RemoveTileEntityAt<TileEntitySecureDoor>((World)_world, new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)));
	}
}
