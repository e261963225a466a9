using System.Collections.Generic;

/// <summary>
/// The entity spawners placed in a world, by the name of their position. It owns their selection
/// boxes: they may be hidden, and the selected one shows its properties.
/// </summary>
public class DynamicEntitySpawnerDecorator : ISelectionBoxCallback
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
			SelectionBoxManager.Instance.GetCategories()["EntitySpawner"].callback = this;
		}
		return name;
	}

	public EntitySpawner Get(string _name)
	{
		EntitySpawner spawner;
		spawners.TryGetValue(_name, out spawner);
		return spawner;
	}

	public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
	{
		return true;
	}

	public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
	{
		if (_bVisible)
		{
			_windowManager.Open(GUIWindowWOPropsEntitySpawner.ID, false);
		}
		else
		{
			_windowManager.Close(GUIWindowWOPropsEntitySpawner.ID);
		}
	}
}
