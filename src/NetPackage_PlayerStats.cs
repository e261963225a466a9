using System.IO;

/// <summary>
/// A living entity's health, when it changed: the entity tracker sends it to the clients, and a
/// client its own player's to the server. Health again brings a dead entity back, as a respawn.
/// </summary>
public class NetPackage_PlayerStats : Package
{
	private int entityId;

	private int health;

	public NetPackage_PlayerStats()
	{
	}

	public NetPackage_PlayerStats(LivingEntity _entity)
	{
		entityId = _entity.EntityId;
		health = _entity.Health;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerStats;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		health = _reader.ReadInt16();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write((short)health);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		LivingEntity entity = _world.GetEntity(entityId) as LivingEntity;
		if (entity != null)
		{
			if (entity.IsDead && health > 0)
			{
				entity.SetAlive();
			}
			entity.Health = health;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 7;
	}
}
