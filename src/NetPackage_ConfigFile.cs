/*
 * Sends a named file's raw bytes to clients, where Process passes the name and the bytes to the
 * connection callback.
 */
using System.IO;

public class NetPackage_ConfigFile : Package
{
	public NetPackage_ConfigFile()
	{
	}

	public NetPackage_ConfigFile(string _name, byte[] _data)
	{
		this.name = _name;
		this.data = _data;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ConfigFile;
	}

	public override void Read(BinaryReader _reader)
	{
		this.name = _reader.ReadString();
		int count = _reader.ReadInt32();
		Stream baseStream = _reader.BaseStream;
		// The length prefix is checked before ReadBytes runs. A negative length, or one larger
		// than the bytes left on a seekable stream, throws EndOfStreamException. On a stream that
		// cannot seek, only the sign is checked.
		if (count < 0 || (baseStream.CanSeek && (long)count > baseStream.Length - baseStream.Position))
		{
			throw new EndOfStreamException();
		}
		this.data = _reader.ReadBytes(count);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.name);
		_writer.Write(this.data.Length);
		_writer.Write(this.data);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.ConfigFileReceived(this.name, this.data);
	}

	public override int GetEstimatedPackageSize()
	{
		// Counts two bytes per name character plus the payload length.
		return this.name.Length * 2 + this.data.Length;
	}

	public override NetPackageSendDirection GetPackageDirection()
	{
		return NetPackageSendDirection.ToClient;
	}

	private string name;

	private byte[] data;
}
