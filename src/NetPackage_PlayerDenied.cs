/*
 * Carries a denial reason as a length-prefixed string and passes it to ShowMessagePlayerDenied,
 * with or without a world. The reason must not be null, since BinaryWriter.Write(string) throws on
 * null.
 */
using System.IO;

public class NetPackage_PlayerDenied : Package
{
	public string reason;

	public NetPackage_PlayerDenied()
	{
	}

	public NetPackage_PlayerDenied(string _reason)
	{
		reason = _reason;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerDenied;
	}

	public override void Read(BinaryReader _reader)
	{
		reason = _reader.ReadString();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(reason);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.ShowMessagePlayerDenied(reason);
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
