/*
 * Gives a client its id, team number and player data file in one message. The id goes as an int,
 * the team as a 16-bit value, and then the file in its own format. Read builds a new file for the
 * incoming data. Process forwards all three values to the PlayerId callback whether or not a world
 * is loaded.
 */
using System.IO;

public class NetPackage_PlayerId : Package
{
	private int id;

	private int teamNumber;

	private PlayerDataFile playerDataFile;

	public NetPackage_PlayerId()
	{
	}

	public NetPackage_PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile)
	{
		id = _id;
		teamNumber = _teamNumber;
		playerDataFile = _playerDataFile;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerId;
	}

	public override void Read(BinaryReader _reader)
	{
		id = _reader.ReadInt32();
		teamNumber = _reader.ReadInt16();
		playerDataFile = new PlayerDataFile();
		playerDataFile.Read(_reader, uint.MaxValue);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(id);
		_writer.Write((short)teamNumber);
		playerDataFile.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.PlayerId(id, teamNumber, playerDataFile);
	}

	public override int GetEstimatedPackageSize()
	{
		return 40;
	}
}
