/*
 * Asks for a player to be spawned, carrying the client id, name, chunk view dimension and player
 * profile to the RequestToSpawnPlayer callback. The view dimension travels as 16 bits. The profile
 * uses its own format through PlayerProfile.Write and the static PlayerProfile.Read.
 */
using System.IO;

public class NetPackage_RequestToSpawnPlayer : Package
{
	private int clientId;

	private string playerName;

	private int chunkViewDim;

	private PlayerProfile playerProfile;

	public NetPackage_RequestToSpawnPlayer()
	{
	}

	public NetPackage_RequestToSpawnPlayer(int _clientId, string _name, int _chunkViewDim, PlayerProfile _playerProfile)
	{
		clientId = _clientId;
		playerName = _name;
		chunkViewDim = _chunkViewDim;
		playerProfile = _playerProfile;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.RequestToSpawnPlayer;
	}

	public override void Read(BinaryReader _reader)
	{
		clientId = _reader.ReadInt32();
		playerName = _reader.ReadString();
		chunkViewDim = _reader.ReadInt16();
		playerProfile = PlayerProfile.Read(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(clientId);
		// The name and the profile must both be set before Write, because BinaryWriter throws on a
		// null string.
		_writer.Write(playerName);
		_writer.Write((short)chunkViewDim);
		playerProfile.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToSpawnPlayer(clientId, playerName, chunkViewDim, playerProfile);
	}

	public override int GetEstimatedPackageSize()
	{
		return 50;
	}
}
