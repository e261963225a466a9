using System.Collections.Generic;

/// <summary>
/// A loot list of loot.xml, by id: the items it gives.
/// </summary>
public class LootContainer
{
	public static Dictionary<int, LootContainer> lootContainers;

	public int id;

	public List<string> items = new List<string>();

	public static void InitStatic()
	{
		lootContainers = new Dictionary<int, LootContainer>();
	}

	public static void Cleanup()
	{
		lootContainers = null;
	}
}
