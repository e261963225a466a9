using UnityEngine;

/// <summary>
/// Vertex distortion: each corner of the terrain moves by a small amount that depends only on its
/// world position, so the corners that neighbouring blocks share move alike.
/// </summary>
public class VertexOffsetCalculator
{
	public const float cMaxOffset = 0.15f;

	public static Vector3 CalculateOffset(ChunkCacheNeighborBlocks _blocks, Vector3 _worldPos, Vector3 _corner)
	{
		Vector3 p = _worldPos + _corner;
		int h = (Mathf.FloorToInt(p.x) * 73856093) ^ (Mathf.FloorToInt(p.y) * 19349663) ^ (Mathf.FloorToInt(p.z) * 83492791);
		return new Vector3(((h & 0xFF) / 255f - 0.5f) * cMaxOffset, ((h >> 8 & 0xFF) / 255f - 0.5f) * cMaxOffset, ((h >> 16 & 0xFF) / 255f - 0.5f) * cMaxOffset);
	}
}
