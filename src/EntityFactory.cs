using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game objects of unloaded entities of each class for reuse.
/// </summary>
public class EntityFactory
{
	private static Dictionary<int, Stack<GameObject>> unused = new Dictionary<int, Stack<GameObject>>();

	public static void InitStatic()
	{
		unused.Clear();
	}

	/// <summary>
	/// Takes the entity's object, hidden, for the next entity of its class: always true.
	/// </summary>
	public static bool OnEntityUnload(EntityBase _entity)
	{
		if (!unused.ContainsKey(_entity.EntityClassId))
		{
			unused[_entity.EntityClassId] = new Stack<GameObject>();
		}
		_entity.gameObject.SetActive(false);
		unused[_entity.EntityClassId].Push(_entity.gameObject);
		return true;
	}

	public static void Cleanup()
	{
		foreach (Stack<GameObject> objects in unused.Values)
		{
			foreach (GameObject go in objects)
			{
				Object.Destroy(go);
			}
		}
		unused.Clear();
	}
}
