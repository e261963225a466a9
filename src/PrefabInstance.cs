/// <summary>
/// A prefab placed in the world: its bounding box, which may be moved and sized apart from it, the
/// place it was last copied to and its rotation.
/// </summary>
public class PrefabInstance
{
	public Prefab prefab;

	public int rotation;

	public Vector3i boundingBoxPosition;

	public Vector3i boundingBoxSize;

	public Vector3i lastCopiedPrefabPosition;

	public bool bPrefabCopiedIntoWorld;

	public PrefabInstance(Prefab _prefab, Vector3i _position)
	{
		prefab = _prefab;
		boundingBoxPosition = _position;
		boundingBoxSize = _prefab.size;
	}

	/// <summary>
	/// The bounding box stands where the prefab was last copied to, at its size.
	/// </summary>
	public bool IsBBInSyncWithPrefab()
	{
		return boundingBoxPosition == lastCopiedPrefabPosition && boundingBoxSize == prefab.size;
	}

	/// <summary>
	/// The prefab takes the blocks of the bounding box.
	/// </summary>
	public void CopyFromWorld(World _world)
	{
		prefab.CopyFromWorldWithEntities(_world, boundingBoxPosition, boundingBoxPosition + boundingBoxSize - Vector3i.one, null);
	}

	/// <summary>
	/// Sets the prefab's blocks at the bounding box; the chunks are told.
	/// </summary>
	public void CopyIntoWorld(World _world, bool _bNotify)
	{
		prefab.CopyIntoWorld(_world.GetGameManager(), boundingBoxPosition);
		lastCopiedPrefabPosition = boundingBoxPosition;
		bPrefabCopiedIntoWorld = true;
	}

	/// <summary>
	/// Air where the prefab was last copied to.
	/// </summary>
	public void CleanFromWorld(World _world, bool _bNotify)
	{
		BlockTools.Cube(_world.GetGameManager(), lastCopiedPrefabPosition, lastCopiedPrefabPosition + prefab.size - Vector3i.one, BlockValue.Air, 0);
		bPrefabCopiedIntoWorld = false;
	}

	/// <summary>
	/// The prefab becomes the blocks of the bounding box, at its size, where it stands.
	/// </summary>
	public void ResizePrefabToBoundingBoxSize(World _world)
	{
		CopyFromWorld(_world);
		lastCopiedPrefabPosition = boundingBoxPosition;
	}

	public void SetBoundingBoxPosition(World _world, Vector3i _pos)
	{
		boundingBoxPosition = _pos;
	}

	public void SetBoundingBoxSize(World _world, Vector3i _size)
	{
		boundingBoxSize = _size;
	}

	/// <summary>
	/// Each block of the prefab that is _from (type and texture) becomes _to, in the prefab and where
	/// it was copied into the world.
	/// </summary>
	public void ReplaceBlocks(World _world, BlockValue _from, BlockValue _to)
	{
		for (int x = 0; x < prefab.size.x; x++)
		{
			for (int y = 0; y < prefab.size.y; y++)
			{
				for (int z = 0; z < prefab.size.z; z++)
				{
					if (prefab.GetBlock(x, y, z).Equals(_from))
					{
						prefab.SetBlock(x, y, z, _to);
					}
				}
			}
		}
		if (bPrefabCopiedIntoWorld)
		{
			CopyIntoWorld(_world, true);
		}
	}
}
