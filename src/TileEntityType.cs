/// <summary>
/// The kinds of tile entity, as they are saved.
/// </summary>
public enum TileEntityType
{
	None,
	MobSpawner,
	Forge,
	Loot,
	SecureDoor
}
