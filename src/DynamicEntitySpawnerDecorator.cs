using System.Collections.Generic;

/// <summary>
/// The entity spawners placed in a world, by the name of their position.
/// </summary>
public class DynamicEntitySpawnerDecorator
{
	private Dictionary<string, EntitySpawner> spawners = new Dictionary<string, EntitySpawner>();

	/// <summary>
	/// The spawner's name, or null when one stands there already. With _bAddSelectionBox its box
	/// joins the category "EntitySpawner".
	/// </summary>
	public string Add(EntitySpawner _spawner, bool _bAddSelectionBox)
	{
		string name = "" + _spawner.position;
		if (spawners.ContainsKey(name))
		{
			return null;
		}
		spawners[name] = _spawner;
		if (_bAddSelectionBox)
		{
			SelectionBoxManager.Instance.AddSelectionBox("EntitySpawner", name, _spawner.position, _spawner.size);
		}
		return name;
	}
}
