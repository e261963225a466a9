using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Makes entities from their entity class: a copy of the class's prefab with the class's C#
/// type on it.
/// </summary>
public class EntityFactory
{
	public static void InitStatic()
	{
	}

	public static EntityBase CreateEntity(World _world, int _entityClass, Vector3 _pos)
	{
		EntityCreationData ecd = new EntityCreationData();
		ecd.entityClass = _entityClass;
		ecd.id = EntityBase.NoEntityId;
		ecd.pos = _pos;
		return CreateEntity(_world, ecd);
	}

	/// <summary>
	/// The entity stands alive at the position with the rotation; it gets the world's next id
	/// unless it has one. It is not in the world until the world spawns it.
	/// </summary>
	public static EntityBase CreateEntity(World _world, EntityCreationData _ecd)
	{
		EntityClass ec = EntityClass.list[_ecd.entityClass];
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("Entities/" + ec.Properties.Values[EntityClass.PropPrefab], typeof(GameObject)));
		go.name = ec.entityClassName;
		// Inactive, the entity wakes only once it knows its class.
		go.SetActive(false);
		Type type = Type.GetType(ec.Properties.Values[EntityClass.PropClass]);
		// Another machine's player is only seen here: it has no camera or controls.
		if (type == typeof(EntityPlayerMP) && _ecd.id != EntityBase.NoEntityId && _ecd.id != _world.GetLocalPlayerId())
		{
			type = typeof(EntityPlayer);
		}
		EntityBase entity = (EntityBase)go.AddComponent(type);
		entity.EntityClassId = _ecd.entityClass;
		// The server's accept thread takes ids for its clients' players from the same count.
		entity.EntityId = _ecd.id != EntityBase.NoEntityId ? _ecd.id : System.Threading.Interlocked.Increment(ref _world.nextEntityID) - 1;
		go.SetActive(true);
		entity.SetAlive();
		entity.CopyPropertiesFromEntityClass();
		entity.setPosition(_ecd.pos.x, _ecd.pos.y, _ecd.pos.z);
		entity.serverPos = NetPositionUtils.ToServerPos(_ecd.pos);
		entity.setRotation(_ecd.rot.y, _ecd.rot.x);
		entity.ResetLastTickPos(_ecd.pos);
		return entity;
	}

	/// <summary>
	/// The factory keeps no objects: the entity's own is destroyed.
	/// </summary>
	public static bool OnEntityUnload(EntityBase _entity)
	{
		return false;
	}

	public static void Cleanup()
	{
	}
}
