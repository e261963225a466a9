/*
 * Relays an item action's firing state and an optional aim ray for an entity's slot. Process sends
 * it to the game manager's server handler on a non-remote world and to its client handler on a
 * remote one.
 */
using System.IO;
using UnityEngine;

public class NetPackage_ItemActionEffects : Package
{
	public NetPackage_ItemActionEffects()
	{
	}

	public NetPackage_ItemActionEffects(int _entityId, int _slotIdx, int _actionIdx, ItemActionFiringState _firingState, Vector3 _startPos, Vector3 _direction)
	{
		this.entityId = _entityId;
		// Slot and action indices are truncated to one byte, so 300 becomes 44.
		this.slotIdx = (byte)_slotIdx;
		this.actionIdx = (byte)_actionIdx;
		this.firingState = _firingState;
		this.startPos = _startPos;
		this.direction = _direction;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ItemActionEffects;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.slotIdx = _reader.ReadByte();
		this.actionIdx = _reader.ReadByte();
		// The firing state travels as a single byte, so its enum values must stay within 0 to 255
		// to survive the trip.
		this.firingState = (ItemActionFiringState)_reader.ReadByte();
		bool hasRay = _reader.ReadBoolean();
		if (hasRay)
		{
			this.startPos = StreamUtils.ReadVector3(_reader);
			this.direction = StreamUtils.ReadVector3(_reader);
			return;
		}
		this.startPos = Vector3.zero;
		this.direction = Vector3.zero;
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.slotIdx);
		_writer.Write(this.actionIdx);
		_writer.Write((byte)this.firingState);
		// The ray is written only when either vector is non-zero. When both are zero the flag is
		// false and Read rebuilds both vectors as zero, so the received values still equal what
		// was sent.
		bool hasRay = !this.startPos.Equals(Vector3.zero) || !this.direction.Equals(Vector3.zero);
		_writer.Write(hasRay);
		if (hasRay)
		{
			StreamUtils.Write(_writer, this.startPos);
			StreamUtils.Write(_writer, this.direction);
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		if (!_world.IsRemote())
		{
			_world.GetGameManager().ItemActionEffectsServer(this.entityId, this.slotIdx, this.actionIdx, (int)this.firingState, this.startPos, this.direction);
			return;
		}
		_world.GetGameManager().ItemActionEffectsClient(this.entityId, this.slotIdx, this.actionIdx, (int)this.firingState, this.startPos, this.direction);
	}

	public override int GetEstimatedPackageSize()
	{
		// A fixed estimate that does not depend on whether the ray was included.
		return 50;
	}

	private int entityId;

	private byte slotIdx;

	private byte actionIdx;

	private ItemActionFiringState firingState;

	private Vector3 startPos;

	private Vector3 direction;
}
