using System.Collections.Generic;

/// <summary>
/// An entity class of entityclasses.xml: its name and properties, by id (the order in the file).
/// </summary>
public class EntityClass
{
	public static string PropEntityType = "EntityType";

	public static string PropLootListOnDeath = "LootListOnDeath";

	public static string PropLootListAlife = "LootListAlive";

	public static Dictionary<int, EntityClass> list = new Dictionary<int, EntityClass>();

	public string entityClassName;

	public DynamicProperties Properties = new DynamicProperties();

	public static void Cleanup()
	{
		list.Clear();
	}
}
