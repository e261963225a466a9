using System.Collections.Generic;
using System.IO;

/// <summary>
/// A box of blocks copied from the world, which can be turned, put back into the world, and kept
/// as a file of the prefabs folder, Data/Prefabs of the working folder.
/// </summary>
public class Prefab
{
	public Vector3i size;

	/// <summary>
	/// Set: putting the prefab into the world writes its air too, clearing what stands there.
	/// </summary>
	public bool bCopyAirBlocks;

	public bool bAllowTopSoilDecorations;

	public string filename;

	private BlockValue[] blocks = new BlockValue[0];

	public Prefab()
	{
	}

	public Prefab(Vector3i _size)
	{
		size = _size;
		blocks = new BlockValue[_size.x * _size.y * _size.z];
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		return blocks[_x + size.x * (_y + size.y * _z)];
	}

	public void SetBlock(int _x, int _y, int _z, BlockValue _blockValue)
	{
		blocks[_x + size.x * (_y + size.y * _z)] = _blockValue;
	}

	/// <summary>
	/// The blocks of the box between the corners, both included; the ids of the entities in it go
	/// to _entityIds.
	/// </summary>
	public void CopyFromWorldWithEntities(World _world, Vector3i _start, Vector3i _end, List<int> _entityIds)
	{
		Vector3i min = new Vector3i(System.Math.Min(_start.x, _end.x), System.Math.Min(_start.y, _end.y), System.Math.Min(_start.z, _end.z));
		Vector3i max = new Vector3i(System.Math.Max(_start.x, _end.x), System.Math.Max(_start.y, _end.y), System.Math.Max(_start.z, _end.z));
		size = max - min + Vector3i.one;
		blocks = new BlockValue[size.x * size.y * size.z];
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				for (int z = 0; z < size.z; z++)
				{
					SetBlock(x, y, z, _world.GetBlock(min.x + x, min.y + y, min.z + z));
				}
			}
		}
		foreach (EntityBase entity in _world.Entities.Values)
		{
			Vector3i pos = entity.GetBlockPosition();
			if (_entityIds != null && pos.x >= min.x && pos.x <= max.x && pos.y >= min.y && pos.y <= max.y && pos.z >= min.z && pos.z <= max.z)
			{
				_entityIds.Add(entity.EntityId);
			}
		}
	}

	/// <summary>
	/// Sets its blocks with _pos as the lowest corner; air only when bCopyAirBlocks is set.
	/// </summary>
	public void CopyIntoWorld(GameManager _gameManager, Vector3i _pos)
	{
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				for (int z = 0; z < size.z; z++)
				{
					BlockValue blockValue = GetBlock(x, y, z);
					if (bCopyAirBlocks || blockValue.Type != 0)
					{
						_gameManager.SetBlock(_pos + new Vector3i(x, y, z), blockValue, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns the box a quarter round the y axis, to the left or the right; each block turns with
	/// its shape.
	/// </summary>
	public void RotateY(bool _bLeft)
	{
		Vector3i turnedSize = new Vector3i(size.z, size.y, size.x);
		BlockValue[] turned = new BlockValue[blocks.Length];
		for (int x = 0; x < size.x; x++)
		{
			for (int y = 0; y < size.y; y++)
			{
				for (int z = 0; z < size.z; z++)
				{
					BlockValue blockValue = GetBlock(x, y, z);
					int tx = _bLeft ? size.z - 1 - z : z, tz = _bLeft ? x : size.x - 1 - x;
					turned[tx + turnedSize.x * (y + turnedSize.y * tz)] = Block.Blocks[blockValue.Type].Shape.RotateY(_bLeft, blockValue);
				}
			}
		}
		size = turnedSize;
		blocks = turned;
	}

	private static string PathOf(string _name)
	{
		return GamePaths.GetPath("Data/Prefabs") + "/" + _name + ".tts";
	}

	/// <summary>
	/// The size, the flags and the blocks.
	/// </summary>
	public void Save(string _name)
	{
		filename = _name;
		using (BinaryWriter bw = new BinaryWriter(File.Create(PathOf(_name))))
		{
			bw.Write(size.x);
			bw.Write(size.y);
			bw.Write(size.z);
			bw.Write(bCopyAirBlocks);
			bw.Write(bAllowTopSoilDecorations);
			foreach (BlockValue blockValue in blocks)
			{
				bw.Write(blockValue.rawData);
			}
		}
	}

	/// <summary>
	/// False when there is no prefab of that name.
	/// </summary>
	public bool Load(string _name)
	{
		if (!File.Exists(PathOf(_name)))
		{
			return false;
		}
		using (BinaryReader br = new BinaryReader(File.OpenRead(PathOf(_name))))
		{
			size = new Vector3i(br.ReadInt32(), br.ReadInt32(), br.ReadInt32());
			bCopyAirBlocks = br.ReadBoolean();
			bAllowTopSoilDecorations = br.ReadBoolean();
			blocks = new BlockValue[size.x * size.y * size.z];
			for (int i = 0; i < blocks.Length; i++)
			{
				blocks[i] = new BlockValue(br.ReadUInt32());
			}
		}
		filename = _name;
		return true;
	}
}
