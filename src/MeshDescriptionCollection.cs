using UnityEngine;

/// <summary>
/// The scene's list of chunk meshes, one MeshDescription for each BlockDescriptions.MESH_* index.
/// </summary>
public class MeshDescriptionCollection : MonoBehaviour
{
	public MeshDescription[] meshes;

	private void Awake()
	{
		meshes = new MeshDescription[BlockDescriptions.MESH_TOTAL];
		for (int i = 0; i < meshes.Length; i++)
		{
			meshes[i] = new MeshDescription();
		}
	}
}
