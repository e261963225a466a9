using System.Collections.Generic;

/// <summary>
/// An entity spawner of spawning.xml: its name and properties.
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

	public static void Cleanup()
	{
		list.Clear();
	}
}
