/*
 * Sends an entity id and a one-byte RPC type to the SimpleRPC callback, adding true and whether
 * the world is remote. Process needs a non-null world because it calls IsRemote on it. Type values
 * must fit in a byte.
 */
using System.IO;

public class NetPackage_SimpleRPC : Package
{
	public int entityId;

	public SimpleRPCType type;

	public NetPackage_SimpleRPC()
	{
	}

	public NetPackage_SimpleRPC(int _entityId, SimpleRPCType _type)
	{
		entityId = _entityId;
		type = _type;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.SimpleRPC;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		type = (SimpleRPCType)_reader.ReadByte();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write((byte)type);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.SimpleRPC(entityId, type, true, _world.IsRemote());
	}

	public override int GetEstimatedPackageSize()
	{
		return 10;
	}
}
