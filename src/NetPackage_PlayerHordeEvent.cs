/*
 * Tells the local player about a horde event centred on a point, applying it only when the player
 * is within maxDist.
 */
using System.IO;
using UnityEngine;

public class NetPackage_PlayerHordeEvent : Package
{
	public NetPackage_PlayerHordeEvent()
	{
	}

	public NetPackage_PlayerHordeEvent(AIDirector.HordeEvent _event, Vector3 pos, float maxDist)
	{
		this.hordeEvent = _event;
		this.position = pos;
		this.maxDist = maxDist;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerHordeEvent;
	}

	public override void Read(BinaryReader _reader)
	{
		// The event travels as one byte, followed by x, y, z and maxDist as four floats, 17 bytes
		// in all.
		this.hordeEvent = (AIDirector.HordeEvent)_reader.ReadByte();
		this.position.x = _reader.ReadSingle();
		this.position.y = _reader.ReadSingle();
		this.position.z = _reader.ReadSingle();
		this.maxDist = _reader.ReadSingle();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this.hordeEvent);
		_writer.Write(this.position.x);
		_writer.Write(this.position.y);
		_writer.Write(this.position.z);
		_writer.Write(this.maxDist);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityPlayerMP localPlayer = _world.GetLocalPlayer();
		if (localPlayer == null)
		{
			return;
		}
		// Compares squared lengths so no square root is needed. With maxDist 10 and an offset of
		// (6, 0, 8), 100 <= 100, so the event applies and a player exactly on the edge counts.
		if ((localPlayer.GetPosition() - this.position).sqrMagnitude <= this.maxDist * this.maxDist)
		{
			localPlayer.HandleHordeEvent(this.hordeEvent);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 21;
	}

	private AIDirector.HordeEvent hordeEvent;

	private Vector3 position;

	private float maxDist;
}
