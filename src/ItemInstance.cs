using System.IO;

/// <summary>
/// An item instance, as NetPackage_ItemInstance carries the world's quest item: the item's raw data and a count.
/// </summary>
public struct ItemInstance
{
	public static ItemInstance Empty;

	public int itemRawData;

	public int count;

	public void read(BinaryReader _br)
	{
		itemRawData = _br.ReadInt32();
		count = _br.ReadInt32();
	}

	public void write(BinaryWriter _bw)
	{
		_bw.Write(itemRawData);
		_bw.Write(count);
	}
}
