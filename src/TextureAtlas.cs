using UnityEngine;

/// <summary>
/// The texture atlas of one mesh: a square grid of cGridSize x cGridSize tiles, texture id i at
/// column i % cGridSize, row i / cGridSize.
/// </summary>
public class TextureAtlas
{
	public const int cGridSize = 16;

	public UVRectWidthHeight[] uvMapping = new UVRectWidthHeight[0];

	public Texture2D texture;

	/// <summary>
	/// With _bLoadTextures the atlas image Textures/atlas_N is loaded from the resources.
	/// </summary>
	public virtual void LoadTextureAtlas(int _idx, MeshDescriptionCollection _mdc, bool _bLoadTextures)
	{
		float size = 1f / cGridSize;
		uvMapping = new UVRectWidthHeight[cGridSize * cGridSize];
		for (int i = 0; i < uvMapping.Length; i++)
		{
			uvMapping[i] = new UVRectWidthHeight();
			uvMapping[i].uv = new Rect(i % cGridSize * size, i / cGridSize * size, size, size);
		}
		if (_bLoadTextures)
		{
			texture = Resources.Load<Texture2D>("Textures/atlas_" + _idx);
		}
	}

	public virtual void Cleanup()
	{
		uvMapping = new UVRectWidthHeight[0];
		texture = null;
	}
}
