/*
 * Sends a stealth state and reason, one byte each. When processed, it stores them on the local
 * player of the receiving world.
 */
using System.IO;
using UnityEngine;

public class NetPackage_PlayerStealthState : Package
{
	private AIDirector.StealthState state;

	private AIDirector.StealthReason reason;

	public NetPackage_PlayerStealthState()
	{
	}

	public NetPackage_PlayerStealthState(AIDirector.StealthState state, AIDirector.StealthReason reason)
	{
		this.state = state;
		this.reason = reason;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerStealthState;
	}

	public override void Read(System.IO.BinaryReader _reader)
	{
		// The enums are read as single bytes in the order Write puts them: state first, then
		// reason.
		this.state = (AIDirector.StealthState)_reader.ReadByte();
		this.reason = (AIDirector.StealthReason)_reader.ReadByte();
	}

	public override void Write(System.IO.BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this.state);
		_writer.Write((byte)this.reason);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		// Does nothing when there is no world or no local player, and it changes only the local
		// player.
		EntityPlayerMP localPlayer = _world.GetLocalPlayer();
		if (localPlayer == null)
		{
			return;
		}
		localPlayer.StealthState = this.state;
		localPlayer.StealthReason = this.reason;
	}

	public override int GetEstimatedPackageSize()
	{
		return 5;
	}
}
