using System.Collections.Generic;

/// <summary>
/// An entity spawner of spawning.xml: its name and properties, and what they set: the entity group
/// it spawns from, at what time of day, whether they go for the player who woke it at once, the
/// delay in seconds between two spawns, how many may be alive, the delay to the next wave and how
/// many a wave has.
/// </summary>
public class EntitySpawnerClass
{
	public static Dictionary<string, EntitySpawnerClass> list = new Dictionary<string, EntitySpawnerClass>();

	/// <summary>
	/// The first class of spawning.xml, which a newly placed spawner has.
	/// </summary>
	public static EntitySpawnerClass DefaultClassName;

	public string name;

	public DynamicProperties Properties = new DynamicProperties();

	public string entityGroupName;

	public string spawnAtTimeOfDay;

	public bool bAttackPlayerImmediately;

	public float delayToNextSpawn;

	public int totalAlive;

	public float delayToNextWave;

	public int totalPerWave;

	public static void Cleanup()
	{
		list.Clear();
	}
}
