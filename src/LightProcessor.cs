/// <summary>
/// Lights chunks again. The sun reaches down to each column's height, which GenerateSunlight
/// works out from the blocks; block light is worked out from the blocks as the meshes are built,
/// so LightChunk has the chunk objects' thread build the chunk's meshes again.
/// </summary>
public class LightProcessor
{
	public LightProcessor(World _world)
	{
	}

	/// <summary>
	/// A column's sunlight is its own, so the pass within the chunk and the one with its
	/// neighbours work out the same heights.
	/// </summary>
	public void GenerateSunlight(Chunk _chunk, bool _bWithNeighbours)
	{
		_chunk.RefreshSunlight();
	}

	public void LightChunk(Chunk _chunk)
	{
		_chunk.NeedsChunkColumnSunLightRecalc = true;
	}
}
