/// <summary>
/// The texture ids of one variant of a block: one for every face.
/// </summary>
public class TextureInstance
{
	private int[] ids = new int[6];

	public void SetTextureId(int _textureId)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = _textureId;
		}
	}

	public void SetTextureId(BlockFace _side, int _textureId)
	{
		ids[(int)_side] = _textureId;
	}

	public int GetTextureId(BlockValue _blockValue, BlockFace _side)
	{
		return _side == BlockFace.None ? ids[0] : ids[(int)_side];
	}
}
