/*
 * Carries the creation data for a new entity. Read builds a fresh EntityCreationData from the
 * stream. When a world exists, Process creates the entity through EntityFactory and spawns it in
 * that world.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntitySpawn : Package
{
	public EntityCreationData es;

	public NetPackage_EntitySpawn()
	{
	}

	public NetPackage_EntitySpawn(EntityCreationData _es)
	{
		es = _es;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntitySpawn;
	}

	public override void Read(BinaryReader _reader)
	{
		es = new EntityCreationData();
		es.read(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		es.write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityBase entity = EntityFactory.CreateEntity(_world, es);
		_world.SpawnEntityInWorld(entity, true);
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
