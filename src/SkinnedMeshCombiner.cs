using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the skinned meshes under a model as one: their vertices, texture coordinates, triangles
/// and bones go into one mesh on a skinned renderer of the model, with the first one's material,
/// and their own renderers are switched off.
/// </summary>
public class SkinnedMeshCombiner
{
	public static void CombineMeshes(Transform _model)
	{
		SkinnedMeshRenderer[] renderers = _model.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (renderers.Length < 2)
		{
			return;
		}
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		List<Transform> bones = new List<Transform>();
		foreach (SkinnedMeshRenderer renderer in renderers)
		{
			foreach (int index in renderer.sharedMesh.triangles)
			{
				triangles.Add(vertices.Count + index);
			}
			vertices.AddRange(renderer.sharedMesh.vertices);
			uv.AddRange(renderer.sharedMesh.uv);
			bones.AddRange(renderer.bones);
			renderer.enabled = false;
		}
		SkinnedMeshRenderer combined = _model.gameObject.AddComponent<SkinnedMeshRenderer>();
		combined.sharedMesh = new Mesh { vertices = vertices.ToArray(), uv = uv.ToArray(), triangles = triangles.ToArray() };
		combined.bones = bones.ToArray();
		combined.material = renderers[0].material;
	}
}
