using UnityEngine;

/// <summary>
/// The light at a block: sun and block light, 0..15 each.
/// </summary>
public struct Lighting
{
	public byte sun;

	public byte block;

	public Lighting(byte _sun, byte _block)
	{
		sun = _sun;
		block = _block;
	}

	/// <summary>
	/// The vertex colour: the stronger light scaled by the face shade; the alpha carries the
	/// stability.
	/// </summary>
	public static Color ToColor(int _sun, int _block, float _shade, byte _stability)
	{
		float v = Mathf.Max(_sun, _block) / (float)(Chunk2.NumberOfLightShades - 1) * _shade;
		return new Color(v, v, v, _stability / 15f);
	}
}
