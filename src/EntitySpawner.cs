/// <summary>
/// A spawner placed in the world: its spawner class, the block it stands on, the size of its box
/// and how near a player must come to wake it.
/// </summary>
public class EntitySpawner
{
	public string entitySpawnerClassName;

	public Vector3i position;

	public Vector3i size;

	public int triggerRadius;

	public EntitySpawner(string _entitySpawnerClassName, Vector3i _position, Vector3i _size, int _triggerRadius)
	{
		entitySpawnerClassName = _entitySpawnerClassName;
		position = _position;
		size = _size;
		triggerRadius = _triggerRadius;
	}
}
