using System.IO;

public partial class C25AA : Package
{
	public C25AA()
	{
	}

	public C25AA(ii _bi)
	{
		this.iinst = _bi;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ItemInstance;
	}

	public override void read(BinaryReader _reader)
	{
		this.iinst = ii.Empty;
		this.iinst.read(_reader);
	}

	public override void write(BinaryWriter _writer)
	{
		// Base data is written before the item's own fields.
		base.write(_writer);
		this.iinst.write(_writer);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// With no world, the received item is discarded.
		if (_world == null)
		{
			return;
		}
		_world.questItem = this.iinst;
	}

	public override int GetLength()
	{
		return 8;
	}
}
