/// <summary>
/// Why NetPackage_PersistentPlayerData is sent: a player joined (anew), or one player's ACL
/// changed towards another.
/// </summary>
public enum EnumPersistentPlayerDataReason
{
	New,
	Login,
	ACL_Invite,
	ACL_AcceptedInvite,
	ACL_DeclinedInvite,
	ACL_Removed
}
