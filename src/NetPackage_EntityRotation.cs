/*
 * Sends an entity's rotation in packed form: an int id and three 16-bit angle steps, where 256
 * steps make a full turn. Process converts the steps to degrees and applies yaw and pitch to the
 * entity, unless the local player is attached to it.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityRotation : Package
{
	protected int entityId;

	protected Vector3i rot;

	public NetPackage_EntityRotation()
	{
	}

	public NetPackage_EntityRotation(int _entityId, Vector3i _rot)
	{
		entityId = _entityId;
		rot = _rot;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityRotation;
	}

	public override void Read(BinaryReader _reader)
	{
		entityId = _reader.ReadInt32();
		rot = new Vector3i(_reader.ReadInt16(), _reader.ReadInt16(), _reader.ReadInt16());
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(entityId);
		_writer.Write((short)rot.x);
		_writer.Write((short)rot.y);
		_writer.Write((short)rot.z);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityBase entity = _world.GetEntity(entityId);
		if (!(entity == null) && (!(entity.AttachedEntities != null) || !(_world.GetLocalPlayerId() == entity.AttachedEntities.EntityId)))
		{
			// Each step is 360/256 degrees, so a stored 64 becomes 64 * 360 / 256 = 90 degrees.
			// The integer product is computed before the float division.
			Vector3 angles = new Vector3(rot.x * 360 / 256f, rot.y * 360 / 256f, rot.z * 360 / 256f);
			entity.SetRotFromNetwork(angles.y, angles.x, 3);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 12;
	}
}
