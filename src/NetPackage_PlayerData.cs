/*
 * Carries a client id and a player data file. The constructor fills the file from the player when
 * one is given and otherwise sends a freshly constructed file. Process hands both values to
 * SavePlayerData and runs even when no world is loaded.
 */
using System.IO;

public class NetPackage_PlayerData : Package
{
	protected PlayerDataFile playerDataFile;

	protected int clientId;

	public NetPackage_PlayerData()
	{
	}

	public NetPackage_PlayerData(int _clientId, EntityPlayer _player)
	{
		clientId = _clientId;
		playerDataFile = new PlayerDataFile();
		if (_player != null)
		{
			playerDataFile.FromPlayer(_player);
		}
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerData;
	}

	public override void Read(BinaryReader _reader)
	{
		clientId = _reader.ReadInt32();
		playerDataFile = new PlayerDataFile();
		playerDataFile.Read(_reader, uint.MaxValue);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(clientId);
		playerDataFile.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.SavePlayerData(clientId, playerDataFile);
	}

	public override int GetEstimatedPackageSize()
	{
		return 50;
	}
}
