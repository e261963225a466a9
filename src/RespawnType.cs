/// <summary>
/// Why a player is (re)spawned.
/// </summary>
public enum RespawnType
{
	NewGame,
	LoadedGame,
	KilledByShot,
	KilledByMonster,
	FallenDown,
	RepositionPlayer,
	ChangedTeam,
	Teleport
}
