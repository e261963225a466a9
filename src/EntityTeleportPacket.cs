/*
 * Sends an entity's absolute position, rotation and ground flag as full floats instead of deltas.
 * On receipt it overwrites serverPos, so later relative moves accumulate from this point.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Server->Client package for entity teleportation.
/// </summary>
public class EntityTeleportPacket : Package
{
	public int EntityId;
	public float PosX;
	public float PosY;
	public float PosZ;
	public float Pitch;
	public float Yaw;
	public bool OnGround;

	public EntityTeleportPacket()
	{

	}
	
	/// <summary>
	/// Copies the entity's state at construction, so later movement is not reflected unless a new
	/// packet is built.
	/// </summary>
	public EntityTeleportPacket(EntityBase _entity)
	{
		EntityId = _entity.EntityId;
		PosX = _entity.PosX;
		PosY = _entity.PosY;
		PosZ = _entity.PosZ;
		Pitch = _entity.RotationPitch;
		Yaw = _entity.RotationYaw;
		OnGround = _entity.OnGround;
	}
	
	public override PackageType GetPackageType()
	{
		return PackageType.EntityTeleport;
	}
	
	public override void Read(BinaryReader _reader)
	{
		EntityId = _reader.ReadInt32();
		PosX = _reader.ReadSingle();
		PosY = _reader.ReadSingle();
		PosZ = _reader.ReadSingle();
		Pitch = _reader.ReadSingle();
		Yaw = _reader.ReadSingle();
		OnGround = _reader.ReadBoolean();
	}
	
	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(EntityId);
		_writer.Write(PosX);
		_writer.Write(PosY);
		_writer.Write(PosZ);
		_writer.Write(Pitch);
		_writer.Write(Yaw);
		_writer.Write(OnGround);
	}
	
	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{	
		EntityBase entity = _world.GetEntity(EntityId);

		if (entity != null)
		{
			// serverPos is kept in 1/32 units: PosX 10.5 becomes 336, and relative move packets
			// add their deltas to these values.
			entity.serverPos.x = MathUtil.FloorToInt(PosX*32);
			entity.serverPos.y = MathUtil.FloorToInt(PosY*32);
			entity.serverPos.z = MathUtil.FloorToInt(PosZ*32);

			entity.setPosition(PosX, PosY, PosZ);
			// setRotation takes yaw before pitch, unlike the field order on the wire.
			entity.setRotation(Yaw, Pitch);
			entity.OnGround = OnGround;

			//remove the delay after forcefull sync of position
			if (entity is LivingEntity)
				((LivingEntity)entity).networkIncrements = 0;
		}
		else
		{
			// Packets for ids not in the world are logged and dropped.
			Debug.Log("Discarding 'EntityTeleportPacket' for entity Id=" + EntityId);
		}
	}
	
	//defines the max package size
	public override int GetEstimatedPackageSize()
	{
		return 20;
	}
}
