/// <summary>
/// The kind of an entity, as its entity class names it.
/// </summary>
public enum EntityType
{
	Unknown,
	Player,
	Zombie,
	Animal
}
