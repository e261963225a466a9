using System.Collections.Generic;

/// <summary>
/// The prefabs placed in a world and the entities that belong to them.
/// </summary>
public class DynamicPrefabDecorator
{
	private HashSet<int> entitiesInPrefabs = new HashSet<int>();

	public bool IsEntityInPrefab(int _entityId)
	{
		return entitiesInPrefabs.Contains(_entityId);
	}
}
