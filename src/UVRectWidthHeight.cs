using UnityEngine;

/// <summary>
/// Where a texture lies in the atlas, how many blocks it spans, and its material and colour.
/// </summary>
public class UVRectWidthHeight
{
	public Rect uv;

	public int blockW = 1;

	public int blockH = 1;

	public BlockMaterial material;

	public Color color = Color.gray;
}
