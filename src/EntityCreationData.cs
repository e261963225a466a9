/*
 * Holds an entity's class id, entity id, position and rotation, copied from a live entity or read
 * back from a stream. write and read must keep the same order: two ints, then six floats, 32 bytes
 * in all.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// What it takes to create an entity again: its class, id, position and rotation.
/// </summary>
public class EntityCreationData
{
	public int entityClass;

	public int id;

	public Vector3 pos;

	public Vector3 rot;

	public EntityCreationData()
	{
	}

	public EntityCreationData(EntityBase _entity)
	{
		entityClass = _entity.EntityClassId;
		id = _entity.EntityId;
		pos = new Vector3(_entity.PosX, _entity.PosY, _entity.PosZ);
		// Pitch goes in x and yaw in y; z is always 0 here.
		rot = new Vector3(_entity.RotationPitch, _entity.RotationYaw, 0f);
	}

	public void read(BinaryReader _br)
	{
		entityClass = _br.ReadInt32();
		id = _br.ReadInt32();
		pos = new Vector3(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
		rot = new Vector3(_br.ReadSingle(), _br.ReadSingle(), _br.ReadSingle());
	}

	public void write(BinaryWriter _bw)
	{
		_bw.Write(entityClass);
		_bw.Write(id);
		_bw.Write(pos.x);
		_bw.Write(pos.y);
		_bw.Write(pos.z);
		_bw.Write(rot.x);
		_bw.Write(rot.y);
		_bw.Write(rot.z);
	}
}
