using UnityEngine;

/// <summary>
/// The world's chunks as one cluster, with what a client needs to hold a copy of it
/// (NetPackage_ChunkClusterInfo): its index, name, bounds in chunks and place in the scene.
/// </summary>
public class ChunkCluster : WorldChunkCache
{
	public int ClusterIdx;

	public string Name = "main";

	public int BlockSize = 1;

	public int LayerMappingId;

	public Vector2i ChunkMinPos;

	public Vector2i ChunkMaxPos;

	public bool IsFixedSize = true;

	public Transform ParentTransform;

	public Vector3 Position;

	public Quaternion Rotation = Quaternion.identity;

	public void AddChunkSync(Chunk _chunk)
	{
		AddChunk(_chunk);
	}
}
