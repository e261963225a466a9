/// <summary>
/// The light of the 3 x 3 x 3 blocks around a block, indexed -1..1 on each axis. Without ambient
/// light every block reads as full sun.
/// </summary>
public class Lighting3DArray
{
	private bool bCalcAmbientLight;

	private Lighting[] lights = new Lighting[27];

	public Lighting3DArray(bool _bCalcAmbientLight)
	{
		bCalcAmbientLight = _bCalcAmbientLight;
	}

	public void SetBlockCacheAndPosition(ChunkCacheNeighborBlocks _blocks, Vector3i _blockPos)
	{
		Vector3i origin = _blocks.Chunk(0, 0).GetWorldPos() + _blockPos;
		for (int i = 0; i < lights.Length; i++)
		{
			Vector3i p = origin + new Vector3i(i % 3 - 1, i / 3 % 3 - 1, i / 9 - 1);
			lights[i] = bCalcAmbientLight ? _blocks.World.GetLighting(p.x, p.y, p.z) : new Lighting((byte)(Chunk2.NumberOfLightShades - 1), 0);
		}
	}

	public Lighting this[int _x, int _y, int _z]
	{
		get { return lights[_x + 1 + (_y + 1) * 3 + (_z + 1) * 9]; }
	}
}
