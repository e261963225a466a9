/*
 * Sends world settings: game mode, world name, game name, the persistent player list and a tick
 * count. Three length-prefixed strings come first, then the list, then a 64-bit tick value.
 * Process passes all five values to the WorldInfo callback and doesn't need a world.
 */
using System.IO;

public class NetPackage_WorldInfo : Package
{
	private string gameMode;

	private string worldName;

	private string gameName;

	private PersistentPlayerList persistentPlayerList;

	private ulong ticks;

	public NetPackage_WorldInfo()
	{
	}

	public NetPackage_WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList, ulong _ticks)
	{
		gameMode = _gameMode;
		worldName = _levelName;
		gameName = _gameName;
		persistentPlayerList = _playerList;
		ticks = _ticks;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.WorldInfo;
	}

	public override void Read(BinaryReader _reader)
	{
		gameMode = _reader.ReadString();
		worldName = _reader.ReadString();
		gameName = _reader.ReadString();
		persistentPlayerList = PersistentPlayerList.Read(_reader);
		ticks = _reader.ReadUInt64();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(gameMode);
		_writer.Write(worldName);
		_writer.Write(gameName);
		// A null list is written through WriteEmpty, so Read always finds a list in the stream at
		// this point.
		if (persistentPlayerList != null)
		{
			persistentPlayerList.Write(_writer);
		}
		else
		{
			PersistentPlayerList.WriteEmpty(_writer);
		}
		_writer.Write(ticks);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.WorldInfo(gameMode, worldName, gameName, persistentPlayerList, ticks);
	}

	public override int GetEstimatedPackageSize()
	{
		return 40;
	}
}
