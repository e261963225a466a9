/// <summary>
/// The game modes; the game window lists the first three in this order, by their value.
/// </summary>
public enum EnumGameMode
{
	Undef = -1,
	Deathmatch,
	CaptureTheBlock,
	ZombieHunt,
	KillCountTeams
}
