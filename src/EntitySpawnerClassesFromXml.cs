using System.Xml;

/// <summary>
/// Reads the entityspawner elements of spawning.xml, each with a name and property elements.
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
			EntitySpawnerClass.list[spawner.name] = spawner;
			if (EntitySpawnerClass.list.Count == 1)
			{
				EntitySpawnerClass.DefaultClassName = spawner;
			}
		}
	}
}
