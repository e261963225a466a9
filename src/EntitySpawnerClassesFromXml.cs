/*
 * Rebuilds the global spawner list from a parsed document. It empties the list, then fills a
 * spawner from each entityspawner element's properties. It stores each spawner under its name,
 * replacing any earlier spawner with the same name.
 */
using System.Xml;

/// <summary>
/// Reads the entityspawner elements of spawning.xml, each with a name and property elements:
/// EntityGroup, SpawnAtTimeOfDay, AttackPlayerImmediately, DelayToNextSpawn, TotalAlive,
/// DelayToNextWave and TotalPerWave.
/// </summary>
public class EntitySpawnerClassesFromXml
{
	public static void LoadEntitySpawnerClasses(XmlDocument _xmlDoc)
	{
		EntitySpawnerClass.list.Clear();
		foreach (XmlElement element in _xmlDoc.DocumentElement.SelectNodes("entityspawner"))
		{
			EntitySpawnerClass spawner = new EntitySpawnerClass { name = element.GetAttribute("name") };
			spawner.Properties.Read(element);
			spawner.Properties.Values.TryGetValue("EntityGroup", out spawner.entityGroupName);
			spawner.Properties.Values.TryGetValue("SpawnAtTimeOfDay", out spawner.spawnAtTimeOfDay);
			spawner.bAttackPlayerImmediately = spawner.Properties.GetBool("AttackPlayerImmediately");
			spawner.delayToNextSpawn = spawner.Properties.GetFloat("DelayToNextSpawn");
			spawner.totalAlive = spawner.Properties.GetInt("TotalAlive");
			spawner.delayToNextWave = spawner.Properties.GetFloat("DelayToNextWave");
			spawner.totalPerWave = spawner.Properties.GetInt("TotalPerWave");
			EntitySpawnerClass.list[spawner.name] = spawner;
			// The first spawner stored becomes the default. With names A, A, B, the second A
			// replaces the first and the count stays 1, so the default becomes the second A.
			if (EntitySpawnerClass.list.Count == 1)
			{
				EntitySpawnerClass.DefaultClassName = spawner;
			}
		}
	}
}
