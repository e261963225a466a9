/*
 * Carries an EntityCreationData record. On receipt, EntityFactory builds the entity from it and
 * the entity is spawned into the local world.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Server->Client package for entity spawning.
/// </summary>
public class EntitySpawnPacket : Package
{
	public EntityCreationData SpawnData;

	public EntitySpawnPacket ()
	{
		
	}
	
	public EntitySpawnPacket (EntityCreationData _es)
	{
		SpawnData = _es;
	}
	
	public override PackageType GetPackageType()
	{
		return PackageType.EntitySpawn;
	}
	
	public override void Read(BinaryReader _reader)
	{
		// A fresh record is made on every Read, so a reused packet never keeps an earlier spawn's
		// data.
		SpawnData = new EntityCreationData();
		SpawnData.read(_reader);
	}
	
	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		SpawnData.write(_writer);
	}
	
	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityBase entity = EntityFactory.CreateEntity(_world, SpawnData);
    	_world.SpawnEntityInWorld(entity, true);	
	}
	
	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
