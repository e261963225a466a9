/// <summary>
/// An item: its type (below Block.BlockCount the type of a block) and the block's texture
/// variant. rawData packs both.
/// </summary>
public class ItemValue
{
	public static ItemValue None = new ItemValue();

	public int type;

	public byte blockinst;

	public byte meta;

	public uint rawData
	{
		get { return (uint)type | (uint)blockinst << 16; }
	}

	public ItemValue set(int _type)
	{
		type = _type;
		return this;
	}

	public BlockValue ToBlockValue()
	{
		BlockValue blockValue = BlockValue.Air;
		blockValue.Type = type;
		blockValue.Texture = blockinst;
		return blockValue;
	}

	public override bool Equals(object _other)
	{
		return _other is ItemValue && ((ItemValue)_other).rawData == rawData;
	}

	public override int GetHashCode()
	{
		return (int)rawData;
	}
}
