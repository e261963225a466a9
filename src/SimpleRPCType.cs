/// <summary>
/// A call on an entity that the other sides make too, named like the game manager's message it
/// sends (the legacy RPCs of ItemOldGun).
/// </summary>
public enum SimpleRPCType
{
	ShowGunFire,
	ReloadGun
}
