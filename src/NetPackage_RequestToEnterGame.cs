/*
 * Carries a client id and player name to the RequestToEnterGame callback, which receives them
 * whether or not a world exists. The name travels as a length-prefixed string and must not be null
 * when written.
 */
using System.IO;

public class NetPackage_RequestToEnterGame : Package
{
	private int clientId;

	private string playerName;

	public NetPackage_RequestToEnterGame()
	{
	}

	public NetPackage_RequestToEnterGame(int _clientId, string _name)
	{
		clientId = _clientId;
		playerName = _name;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.RequestToEnterGame;
	}

	public override void Read(BinaryReader _reader)
	{
		clientId = _reader.ReadInt32();
		playerName = _reader.ReadString();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(clientId);
		_writer.Write(playerName);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToEnterGame(clientId, playerName);
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
