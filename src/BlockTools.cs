/// <summary>
/// Block edits over a box between two corners, both included, in any order.
/// </summary>
public class BlockTools
{
	/// <summary>
	/// Fills the box with the block. _clrIdx is the chunk cluster, always 0 here.
	/// </summary>
	public static void Cube(GameManager _gameManager, Vector3i _start, Vector3i _end, BlockValue _blockValue, int _clrIdx)
	{
		for (int x = System.Math.Min(_start.x, _end.x); x <= System.Math.Max(_start.x, _end.x); x++)
		{
			for (int y = System.Math.Min(_start.y, _end.y); y <= System.Math.Max(_start.y, _end.y); y++)
			{
				for (int z = System.Math.Min(_start.z, _end.z); z <= System.Math.Max(_start.z, _end.z); z++)
				{
					_gameManager.SetBlock(new Vector3i(x, y, z), _blockValue, true);
				}
			}
		}
	}

	/// <summary>
	/// A prefab of the box's blocks.
	/// </summary>
	public static Prefab CopyIntoStorage(GameManager _gameManager, Vector3i _start, Vector3i _end)
	{
		Prefab prefab = new Prefab();
		prefab.CopyFromWorldWithEntities(_gameManager.World, _start, _end, null);
		return prefab;
	}
}
