/*
 * Carries one item instance across the network; on receipt it becomes the world's quest item.
 */
using System.IO;

public partial class NetPackage_ItemInstance : Package
{
	private ItemInstance itemInstance;

	/// <summary>
	/// Leaves the item unset until Read fills it.
	/// </summary>
	public NetPackage_ItemInstance()
	{
	}

	public NetPackage_ItemInstance(ItemInstance _itemInstance)
	{
		this.itemInstance = _itemInstance;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ItemInstance;
	}

	public override void Read(BinaryReader _reader)
	{
		// Starts from ItemInstance.Empty and has the item read its own fields, so the wire layout
		// is whatever ItemInstance.write puts out.
		this.itemInstance = ItemInstance.Empty;
		this.itemInstance.read(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		// Base data is written before the item's own fields.
		base.Write(_writer);
		this.itemInstance.write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// With no world, the received item is discarded.
		if (_world == null)
		{
			return;
		}
		// Replaces any quest item the world held before.
		_world.questItem = this.itemInstance;
	}

	public override int GetEstimatedPackageSize()
	{
		return 8;
	}
}
