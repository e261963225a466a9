/// <summary>
/// Works out how stable the blocks of a chunk are, 0 to 15, which the chunk keeps
/// (Chunk.GetStability): a block on an unbroken column of blocks down to the bottom is fully
/// stable; another one is held by the blocks beside it, one less for each block in between.
/// </summary>
public class StabilityInitializer
{
	private World world;

	public StabilityInitializer(World _world)
	{
		world = _world;
	}

	public void DistributeStability(Chunk _chunk)
	{
		for (int offs = 0; offs < Chunk2.ChunkBlockXDim * Chunk2.ChunkBlockZDim; offs++)
		{
			for (int y = 0; y < Chunk2.ChunkBlockYDim && _chunk.GetBlock(ChunkData.GetLocalX(offs), y, ChunkData.GetLocalZ(offs)).Type != 0; y++)
			{
				_chunk.SetStability(ChunkData.GetLocalX(offs), y, ChunkData.GetLocalZ(offs), 15);
			}
		}
		Vector3i origin = _chunk.GetWorldPos();
		for (bool changed = true; changed; )
		{
			changed = false;
			for (int y = 0; y < Chunk2.ChunkBlockYDim; y++)
			{
				for (int offs = 0; _chunk.GetChunkBlockLayer(y) != null && offs < Chunk2.ChunkBlockXDim * Chunk2.ChunkBlockZDim; offs++)
				{
					int x = ChunkData.GetLocalX(offs), z = ChunkData.GetLocalZ(offs), wx = origin.x + x, wz = origin.z + z;
					int stability = _chunk.GetStability(x, y, z);
					if (stability == 15 || _chunk.GetBlock(x, y, z).Type == 0)
					{
						continue;
					}
					int held = System.Math.Max(System.Math.Max(world.GetStability(wx - 1, y, wz), world.GetStability(wx + 1, y, wz)), System.Math.Max(world.GetStability(wx, y, wz - 1), world.GetStability(wx, y, wz + 1))) - 1;
					if (held > stability)
					{
						_chunk.SetStability(x, y, z, (byte)held);
						changed = true;
					}
				}
			}
		}
	}
}
