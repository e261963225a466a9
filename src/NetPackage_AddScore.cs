/*
 * Carries one player's kill counts between peers and adds them to that player's score. Write emits
 * the base header and then the fields. Read takes them back in the same order and widths. Process
 * applies them only when a world exists and the entity is found.
 */
using System.IO;

public class NetPackage_AddScore : Package
{
	public int entityId;

	public int zombies;

	public int players;

	public int otherTeamNumber;

	public NetPackage_AddScore()
	{
	}

	public NetPackage_AddScore(int _entityId, int _zombieKills, int _playerKills, int _otherTeamNumber)
	{
		entityId = _entityId;
		zombies = _zombieKills;
		players = _playerKills;
		otherTeamNumber = _otherTeamNumber;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.AddScore;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		// The three counters travel as 16-bit values, so anything outside -32768..32767 wraps on
		// Write. For example, 40000 zombie kills would arrive as -25536.
		zombies = _reader.ReadInt16();
		players = _reader.ReadInt16();
		otherTeamNumber = _reader.ReadInt16();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write((short)zombies);
		_writer.Write((short)players);
		_writer.Write((short)otherTeamNumber);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world != null)
		{
			EntityPlayer entityPlayer = (EntityPlayer)_world.GetEntity(entityId);
			if (entityPlayer != null)
			{
				entityPlayer.AddScore(0, zombies, players, otherTeamNumber);
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
