using System.Collections.Generic;
using System.IO;

/// <summary>
/// The prefabs placed in a world and the entities that belong to them. One of the placed prefabs
/// is the active one, which the prefab window edits.
/// </summary>
public class DynamicPrefabDecorator
{
	private HashSet<int> entitiesInPrefabs = new HashSet<int>();

	private List<PrefabInstance> allPrefabs = new List<PrefabInstance>();

	public PrefabInstance ActivePrefab;

	private World world;

	/// <summary>
	/// The level's folder, where Save writes prefabs.xml.
	/// </summary>
	private string directory;

	public void Init(World _world, string _directory)
	{
		world = _world;
		directory = _directory;
	}

	public bool IsEntityInPrefab(int _entityId)
	{
		return entitiesInPrefabs.Contains(_entityId);
	}

	/// <summary>
	/// Places the prefab, or a new one-block prefab when null, named _name with _pos as its lowest
	/// corner, and makes it the active one.
	/// </summary>
	public void CreateNewPrefabAndActivate(string _name, Vector3i _pos, Prefab _prefab)
	{
		Prefab prefab = _prefab ?? new Prefab(Vector3i.one);
		prefab.filename = _name;
		ActivePrefab = new PrefabInstance(prefab, _pos);
		allPrefabs.Add(ActivePrefab);
		ActivePrefab.CopyIntoWorld(world, true);
	}

	/// <summary>
	/// The active prefab's blocks leave the world and those of _prefab take their place.
	/// </summary>
	public void ReplaceActivePrefab(World _world, Prefab _prefab)
	{
		ActivePrefab.CleanFromWorld(_world, true);
		ActivePrefab.prefab = _prefab;
		ActivePrefab.SetBoundingBoxSize(_world, _prefab.size);
		ActivePrefab.CopyIntoWorld(_world, true);
	}

	public void RemoveActivePrefab(World _world)
	{
		ActivePrefab.CleanFromWorld(_world, true);
		allPrefabs.Remove(ActivePrefab);
		ActivePrefab = null;
	}

	/// <summary>
	/// Writes each placed prefab's name, position and rotation to prefabs.xml.
	/// </summary>
	public void Save()
	{
		using (StreamWriter writer = new StreamWriter(directory + "/prefabs.xml"))
		{
			writer.WriteLine("<prefabs>");
			foreach (PrefabInstance pi in allPrefabs)
			{
				Vector3i pos = pi.boundingBoxPosition;
				writer.WriteLine("  <decoration name=\"" + pi.prefab.filename + "\" position=\"" + pos.x + "," + pos.y + "," + pos.z + "\" rotation=\"" + pi.rotation + "\"/>");
			}
			writer.WriteLine("</prefabs>");
		}
	}
}
