/*
 * Sends an entity's movement as a delta, together with an absolute packed rotation and a ground
 * flag. The base class reads and writes the id and rotation, and this class appends three 16-bit
 * deltas and the bool. Process adds the delta to the entity's integer serverPos and derives the
 * real position from that sum.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityRelPosAndRot : NetPackage_EntityRotation
{
	private Vector3i changeAmount;

	private bool onGround;

	public NetPackage_EntityRelPosAndRot()
	{
	}

	public NetPackage_EntityRelPosAndRot(int _entityId, Vector3i _deltaPos, Vector3i _absRot, bool _onGround)
		: base(_entityId, _absRot)
	{
		changeAmount = _deltaPos;
		onGround = _onGround;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityRelPosAndRot;
	}

	public override void Read(BinaryReader _reader)
	{
		base.Read(_reader);
		changeAmount = new Vector3i(_reader.ReadInt16(), _reader.ReadInt16(), _reader.ReadInt16());
		onGround = _reader.ReadBoolean();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((short)changeAmount.x);
		_writer.Write((short)changeAmount.y);
		_writer.Write((short)changeAmount.z);
		_writer.Write(onGround);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityBase entity = _world.GetEntity(entityId);
		// Skips unknown entities, and entities whose attached entity is the local player.
		if (!(entity == null) && (!(entity.AttachedEntities != null) || !(_world.GetLocalPlayerId() == entity.AttachedEntities.EntityId)))
		{
			entity.serverPos += changeAmount;
			// serverPos counts in 1/32 units. A delta of (32, 0, -16) moves the entity one unit
			// along x and half a unit back along z.
			Vector3 pos = entity.serverPos.ToVector3() / 32f;
			Vector3 angles = new Vector3(rot.x * 360 / 256f, rot.y * 360 / 256f, rot.z * 360 / 256f);
			entity.SetPosAndRotFromNetwork(pos.x, pos.y, pos.z, angles.y, angles.x, 3);
			entity.OnGround = onGround;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 24;
	}
}
