/*
 * Sends either a full persistent player record or an access-list change between two players,
 * chosen by the reason byte that is written first.
 */
using System.IO;

public class NetPackage_PersistentPlayerData : Package
{
	public NetPackage_PersistentPlayerData()
	{
	}

	public NetPackage_PersistentPlayerData(PersistentPlayerData ppData, string otherPlayerID, EnumPersistentPlayerDataReason reason)
	{
		this.ppData = ppData;
		this.reason = reason;
		this.otherPlayerId = otherPlayerID;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PersistentPlayerData;
	}

	public override void Read(BinaryReader _reader)
	{
		this.reason = (EnumPersistentPlayerDataReason)_reader.ReadByte();
		// ACL reasons carry two id strings, Login and New carry the whole record, and any other
		// reason carries nothing after the byte.
		switch (this.reason)
		{
		case EnumPersistentPlayerDataReason.ACL_Invite:
		case EnumPersistentPlayerDataReason.ACL_AcceptedInvite:
		case EnumPersistentPlayerDataReason.ACL_DeclinedInvite:
		case EnumPersistentPlayerDataReason.ACL_Removed:
			this.playerId = _reader.ReadString();
			this.otherPlayerId = _reader.ReadString();
			break;
		case EnumPersistentPlayerDataReason.Login:
		case EnumPersistentPlayerDataReason.New:
			this.ppData = PersistentPlayerData.Read(_reader);
			break;
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)this.reason);
		switch (this.reason)
		{
		case EnumPersistentPlayerDataReason.ACL_Invite:
		case EnumPersistentPlayerDataReason.ACL_AcceptedInvite:
		case EnumPersistentPlayerDataReason.ACL_DeclinedInvite:
		case EnumPersistentPlayerDataReason.ACL_Removed:
			// The sender needs ppData even for ACL reasons, because the first id is taken from it.
			// The receiver stores that id in playerId instead.
			_writer.Write(this.ppData.PlayerId);
			_writer.Write(this.otherPlayerId);
			break;
		case EnumPersistentPlayerDataReason.Login:
		case EnumPersistentPlayerDataReason.New:
			this.ppData.Write(_writer);
			break;
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// On a received package ppData is set only for Login and New, so those go to the login
		// callback. Every other reason goes to the event callback, with both ids null for non-ACL
		// reasons.
		if (this.ppData != null)
		{
			_netConnectionCallback.PersistentPlayerLogin(this.ppData);
			return;
		}
		_netConnectionCallback.PersistentPlayerEvent(this.playerId, this.otherPlayerId, this.reason);
	}

	public override int GetEstimatedPackageSize()
	{
		return 20;
	}

	private PersistentPlayerData ppData;

	private EnumPersistentPlayerDataReason reason;

	private string playerId;

	private string otherPlayerId;
}
