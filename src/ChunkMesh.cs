using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The geometry of one mesh of a chunk as it is built: vertices, triangle indices, colours and
/// texture coordinates. The COLOR_* values shade each face direction.
/// </summary>
public class ChunkMesh
{
	public const float COLOR_TOP = 1f;

	public const float COLOR_BOTTOM = 0.5f;

	public const float COLOR_NORTH = 0.8f;

	public const float COLOR_SOUTH = 0.8f;

	public const float COLOR_EAST = 0.65f;

	public const float COLOR_WEST = 0.65f;

	public List<Vector3> Vertices = new List<Vector3>();

	public List<int> Indices = new List<int>();

	public List<Color> Colors = new List<Color>();

	public List<Vector2> Uvs = new List<Vector2>();

	public void ClearMesh()
	{
		Vertices.Clear();
		Indices.Clear();
		Colors.Clear();
		Uvs.Clear();
	}

	/// <summary>
	/// A quad of the block's texture for the face, lit by the sun and block light and shaded by
	/// _shade.
	/// </summary>
	public void AddBlockSide(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, float _shade, BlockFace _face, byte _sun, byte _block, int _meshIndex)
	{
		Vector3[] vertices = new Vector3[] { _v0, _v1, _v2, _v3 };
		Color color = Lighting.ToColor(_sun, _block, _shade, 15);
		AddQuad(vertices, new Color[] { color, color, color, color }, Block.Blocks[_blockValue.Type].GetUvRect(_meshIndex, _face, vertices, _blockValue));
	}

	/// <summary>
	/// Two triangles over the four corners, the texture rect spread over them in corner order.
	/// </summary>
	public void AddQuad(Vector3[] _vertices, Color[] _colors, Rect _uv)
	{
		int first = Vertices.Count;
		Vertices.AddRange(_vertices);
		Colors.AddRange(_colors);
		Uvs.Add(new Vector2(_uv.x, _uv.y));
		Uvs.Add(new Vector2(_uv.x, _uv.y + _uv.height));
		Uvs.Add(new Vector2(_uv.x + _uv.width, _uv.y + _uv.height));
		Uvs.Add(new Vector2(_uv.x + _uv.width, _uv.y));
		Indices.AddRange(new int[] { first, first + 1, first + 2, first, first + 2, first + 3 });
	}
}
