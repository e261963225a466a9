using System.Collections.Generic;

/// <summary>
/// An entity class of entityclasses.xml: its name and properties, by id (the order in the file).
/// Class names the entity's C# type and Prefab its model under Resources/Entities.
/// </summary>
public class EntityClass
{
	public static string PropEntityType = "EntityType";

	public static string PropLootListOnDeath = "LootListOnDeath";

	public static string PropLootListAlife = "LootListAlive";

	public static string PropClass = "Class";

	public static string PropPrefab = "Prefab";

	public static string PropAllowUserInstantiate = "AllowUserInstantiate";

	public static string PropSpeed = "Speed";

	public static Dictionary<int, EntityClass> list = new Dictionary<int, EntityClass>();

	public string entityClassName;

	public DynamicProperties Properties = new DynamicProperties();

	/// <summary>
	/// Set: the spawn window offers the class.
	/// </summary>
	public bool bAllowUserInstantiate;

	/// <summary>
	/// The id of the class of that name; -1 when there is none.
	/// </summary>
	public static int FromString(string _name)
	{
		foreach (KeyValuePair<int, EntityClass> entry in list)
		{
			if (entry.Value.entityClassName == _name)
			{
				return entry.Key;
			}
		}
		return -1;
	}

	public static void Cleanup()
	{
		list.Clear();
	}
}
