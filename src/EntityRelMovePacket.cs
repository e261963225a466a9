/*
 * Carries a small position step and the current rotation of one entity. The receiver adds the step
 * to the entity's serverPos, which is in 1/32 units, then converts the result to world units and
 * degrees. Deltas travel as signed bytes and angles as shorts in 256 steps per turn.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Server->Client package for a relative entity move and rotation.
/// </summary>
public class EntityRelMovePacket : Package
{
	public int EntityId;
	public int DeltaX;
	public int DeltaY;
	public int DeltaZ;
	public int Yaw;
	public int Pitch;

	public EntityRelMovePacket()
	{

	}

	public EntityRelMovePacket(int _entityId, int _xAdd, int _yAdd, int _zAdd, int _yaw, int _pitch)
	{
		EntityId = _entityId;
		DeltaX = _xAdd;
		DeltaY = _yAdd;
		DeltaZ = _zAdd;
		Yaw = _yaw;
		Pitch = _pitch;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityRelPosAndRot;
	}

	public override void Read(BinaryReader _reader)
	{
		// The caller reads the package type before Read runs, so the field order here must match
		// Write after base.Write.
		EntityId = _reader.ReadInt32();
		DeltaX = _reader.ReadSByte();
		DeltaY = _reader.ReadSByte();
		DeltaZ = _reader.ReadSByte();
		Yaw = _reader.ReadInt16();
		Pitch = _reader.ReadInt16();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(EntityId);
		// The cast keeps only the low byte, so deltas must stay within -128..127.
		_writer.Write((sbyte)DeltaX);
		_writer.Write((sbyte)DeltaY);
		_writer.Write((sbyte)DeltaZ);
		_writer.Write((short)Yaw);
		_writer.Write((short)Pitch);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		EntityBase entity = _world.GetEntity(EntityId);

		if (entity != null)
		{
			entity.serverPos.x += DeltaX;
			entity.serverPos.y += DeltaY;
			entity.serverPos.z += DeltaZ;
			float x = entity.serverPos.x / 32f;
			float y = entity.serverPos.y / 32f;
			float z = entity.serverPos.z / 32f;
			// Example: Yaw 64 gives 64 * 360 / 256 = 90 degrees.
			float yaw = Yaw * 360 / 256f;
			float pitch = Pitch * 360 / 256f;
			entity.SetPosAndRotFromNetwork(x, y, z, yaw, pitch, 3);
		}
		else
		{
			Debug.Log("Discarding 'EntityRelMovePacket' for entity Id=" + EntityId);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 24;
	}
}
