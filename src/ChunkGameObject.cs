using UnityEngine;

/// <summary>
/// A chunk's mesh object: a child object with a mesh for each of the chunk's meshes
/// (BlockDescriptions.MESH_*), which take the meshes ChunkMeshBuilder built in the chunk.
/// </summary>
public class ChunkGameObject : MonoBehaviour
{
	public Chunk chunk;

	public GameObject[] m_MeshesGO = new GameObject[BlockDescriptions.MESH_TOTAL];

	/// <summary>
	/// Set once the chunk's meshes are built; the next frame hands them to the mesh objects.
	/// </summary>
	public volatile bool bMeshesBuilt;

	public volatile bool bMeshesShown;

	private void Awake()
	{
		for (int i = 0; i < m_MeshesGO.Length; i++)
		{
			m_MeshesGO[i] = new GameObject("Mesh" + i, typeof(MeshFilter), typeof(MeshRenderer));
			m_MeshesGO[i].transform.parent = transform;
		}
	}

	private void Update()
	{
		if (!bMeshesBuilt || bMeshesShown)
		{
			return;
		}
		bMeshesShown = true;
		transform.position = chunk.GetWorldPos().ToVector3();
		for (int i = 0; i < m_MeshesGO.Length; i++)
		{
			Mesh mesh = m_MeshesGO[i].GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = chunk.Meshes[i].Vertices.ToArray();
			mesh.colors = chunk.Meshes[i].Colors.ToArray();
			mesh.uv = chunk.Meshes[i].Uvs.ToArray();
			mesh.triangles = chunk.Meshes[i].Indices.ToArray();
		}
	}
}
