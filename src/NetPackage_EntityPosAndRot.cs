/*
 * Sends an entity's absolute position, rotation and ground flag. The entity constructor packs
 * rotation as (pitch, yaw, 0), and the fields go out as one int, six floats and a bool. Process
 * writes them into the found entity and also rebuilds its serverPos from the float position, which
 * is the value later relative moves add to.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityPosAndRot : Package
{
	protected int entityId;

	protected Vector3 pos;

	protected Vector3 rot;

	protected bool onGround;

	public NetPackage_EntityPosAndRot()
	{
	}

	public NetPackage_EntityPosAndRot(EntityBase _entity)
	{
		entityId = _entity.EntityId;
		pos = _entity.GetPosition();
		rot = new Vector3(_entity.RotationPitch, _entity.RotationYaw, 0f);
		onGround = _entity.OnGround;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityPosAndRot;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		pos = new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
		rot = new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
		onGround = _reader.ReadBoolean();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write(pos.x);
		_writer.Write(pos.y);
		_writer.Write(pos.z);
		_writer.Write(rot.x);
		_writer.Write(rot.y);
		_writer.Write(rot.z);
		_writer.Write(onGround);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world != null)
		{
			EntityBase entity = _world.GetEntity(entityId);
			if (entity != null)
			{
				entity.serverPos = NetPositionUtils.ToServerPos(pos);
				// rot.y holds yaw and rot.x holds pitch, so they are passed in yaw-then-pitch
				// order.
				entity.SetPosAndRotFromNetwork(pos.x, pos.y, pos.z, rot.y, rot.x, 3);
				entity.OnGround = onGround;
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 25;
	}
}
