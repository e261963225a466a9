using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A column of 16 x 256 x 16 blocks: one ChunkData layer a height (null while all air), the
/// column heights, the vertex offsets of the mesh and the meshes. X and Z are chunk coordinates.
/// </summary>
public class Chunk : IMemoryPoolableObject
{
	/// <summary>
	/// The version of the saved chunk format.
	/// </summary>
	public static uint CurrentSaveVersion = 11;

	public int X;

	public int Y;

	public int Z;

	public bool IsLocked;

	/// <summary>
	/// Set: the chunk is never cached or saved.
	/// </summary>
	public bool NeverSave;

	/// <summary>
	/// Set when a block changed since the chunk was loaded or saved.
	/// </summary>
	public bool NeedsSaveToDisk;

	/// <summary>
	/// Set when the chunk was read from disk.
	/// </summary>
	public bool IsLoadedFromDisk;

	public ChunkMesh[] Meshes;

	/// <summary>
	/// The cluster the chunk belongs to; set while a package sends it, and on a client, whose
	/// chunks are the server's.
	/// </summary>
	public int ClrIdx;

	public bool InProgressNetworking;

	public bool isReadOnly;

	/// <summary>
	/// Set when the chunk's light was worked out again: the chunk objects' thread builds its
	/// meshes again.
	/// </summary>
	public bool NeedsChunkColumnSunLightRecalc;

	/// <summary>
	/// The entities in the chunk, one list for each 16 blocks of height.
	/// </summary>
	public List<EntityBase>[] EntityLists = new List<EntityBase>[Chunk2.ChunkBlockYDim >> 4];

	/// <summary>
	/// The entities read with the chunk, until the world spawns them.
	/// </summary>
	public List<EntityCreationData> entityStubs = new List<EntityCreationData>();

	private Dictionary<Vector3i, TileEntity> tileEntities = new Dictionary<Vector3i, TileEntity>();

	private ChunkData[] layers = new ChunkData[Chunk2.ChunkBlockYDim];

	private byte[] heights = new byte[Chunk2.ChunkBlockXDim * Chunk2.ChunkBlockZDim];

	private Dictionary<int, Vector3> vertexOffsets = new Dictionary<int, Vector3>();

	private Dictionary<int, float> vertexYOffsets = new Dictionary<int, float>();

	public Chunk()
	{
		Meshes = new ChunkMesh[BlockDescriptions.MESH_TOTAL];
		for (int i = 0; i < Meshes.Length; i++)
		{
			Meshes[i] = new ChunkMesh();
		}
	}

	public long Key
	{
		get { return WorldChunkCache.makeKey(X, Z); }
	}

	public void Reset()
	{
		System.Array.Clear(layers, 0, layers.Length);
		System.Array.Clear(heights, 0, heights.Length);
		vertexOffsets.Clear();
		vertexYOffsets.Clear();
		System.Array.Clear(EntityLists, 0, EntityLists.Length);
		entityStubs.Clear();
		tileEntities.Clear();
		NeverSave = NeedsSaveToDisk = IsLoadedFromDisk = IsLocked = false;
	}

	/// <summary>
	/// The world block position of the chunk's first block.
	/// </summary>
	public Vector3i GetWorldPos()
	{
		return new Vector3i(X << Chunk2.ChunkBlockXPow, Y << Chunk2.ChunkBlockYPow, Z << Chunk2.ChunkBlockZPow);
	}

	public ChunkData GetChunkBlockLayer(int _y)
	{
		return layers[_y];
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		ChunkData layer = layers[_y];
		return layer == null ? BlockValue.Air : layer.GetBlock(_x, _z);
	}

	/// <summary>
	/// Local coordinates. The column height follows: the lowest y above every block that stops
	/// light, so that the sun reaches a plant.
	/// </summary>
	public void SetBlock(int _x, int _y, int _z, BlockValue _blockValue)
	{
		if (layers[_y] == null)
		{
			if (_blockValue.Type == 0)
			{
				return;
			}
			layers[_y] = new ChunkData();
		}
		layers[_y].SetBlock(_x, _z, _blockValue.rawData);
		int offs = ChunkData.WrapToOffset(_x, _z);
		if (Block.LightOpacities[_blockValue.Type] > 0 && _y >= heights[offs])
		{
			heights[offs] = (byte)System.Math.Min(_y + 1, 255);
		}
		else if (Block.LightOpacities[_blockValue.Type] == 0 && _y + 1 == heights[offs])
		{
			int y = _y;
			while (y > 0 && Block.LightOpacities[GetBlock(_x, y - 1, _z).Type] == 0)
			{
				y--;
			}
			heights[offs] = (byte)y;
		}
		NeedsSaveToDisk = true;
	}

	/// <summary>
	/// The tile entity takes the place of any at its position.
	/// </summary>
	public void AddTileEntity(TileEntity _te)
	{
		tileEntities[_te.localChunkPos] = _te;
		NeedsSaveToDisk = true;
	}

	public void RemoveTileEntityAt<T>(World _world, Vector3i _localPos) where T : TileEntity
	{
		TileEntity te;
		if (tileEntities.TryGetValue(_localPos, out te) && te is T)
		{
			tileEntities.Remove(_localPos);
			NeedsSaveToDisk = true;
		}
	}

	public List<TileEntity> GetTileEntities()
	{
		return new List<TileEntity>(tileEntities.Values);
	}

	public int GetHeight(int _offs)
	{
		return heights[_offs];
	}

	public void SetHeight(int _x, int _z, byte _height)
	{
		heights[ChunkData.WrapToOffset(_x, _z)] = _height;
	}

	/// <summary>
	/// Stability is kept in the layer's metadata byte.
	/// </summary>
	public byte GetStability(int _x, int _y, int _z)
	{
		ChunkData layer = layers[_y];
		return layer == null ? (byte)0 : layer.GetMetadata(_x, _z);
	}

	public void SetStability(int _x, int _y, int _z, byte _stability)
	{
		layers[_y].SetMetadata(_x, _z, _stability);
	}

	public void ResetStability()
	{
		foreach (ChunkData layer in layers)
		{
			if (layer != null)
			{
				layer.ClearMetadata();
			}
		}
	}

	/// <summary>
	/// The sun reaches no block until RefreshSunlight works out the column heights again.
	/// </summary>
	public void ResetLights()
	{
		System.Array.Clear(heights, 0, heights.Length);
	}

	/// <summary>
	/// Each column's height is worked out again from its blocks: the lowest y above every block
	/// that stops light.
	/// </summary>
	public void RefreshSunlight()
	{
		for (int offs = 0; offs < heights.Length; offs++)
		{
			int y = Chunk2.ChunkBlockYDim - 1;
			while (y > 0 && Block.LightOpacities[GetBlock(ChunkData.GetLocalX(offs), y - 1, ChunkData.GetLocalZ(offs)).Type] == 0)
			{
				y--;
			}
			heights[offs] = (byte)y;
		}
	}

	private static int VertexKey(int _x, int _y, int _z)
	{
		return _x + (_z << 5) + (_y << 10);
	}

	public bool GetVertexOffset(int _x, int _y, int _z, out Vector3 _offset)
	{
		return vertexOffsets.TryGetValue(VertexKey(_x, _y, _z), out _offset);
	}

	public void SetVertexOffset(int _x, int _y, int _z, Vector3 _offset)
	{
		vertexOffsets[VertexKey(_x, _y, _z)] = _offset;
	}

	public void SetVertexYOffset(int _x, int _y, int _z, float _offset)
	{
		vertexYOffsets[VertexKey(_x, _y, _z)] = _offset;
	}

	/// <summary>
	/// Chunk x and z, the heights, then a flag and the blocks of each layer, then the entities
	/// that are kept with the chunk and its tile entities.
	/// </summary>
	public void save(BinaryWriter _bw)
	{
		writeBlocks(_bw);
		List<EntityBase> entities = new List<EntityBase>();
		foreach (List<EntityBase> list in EntityLists)
		{
			if (list != null)
			{
				entities.AddRange(list.FindAll(e => e.IsSavedToChunk()));
			}
		}
		_bw.Write(entities.Count);
		foreach (EntityBase entity in entities)
		{
			entity.write(_bw);
		}
		writeTileEntities(_bw, false);
		NeedsSaveToDisk = false;
	}

	/// <summary>
	/// The chunk as the server sends it to a client: its blocks and tile entities. The entity
	/// tracker sends its entities.
	/// </summary>
	public void write(BinaryWriter _bw)
	{
		writeBlocks(_bw);
		writeTileEntities(_bw, true);
	}

	public void read(BinaryReader _br, uint _version)
	{
		readBlocks(_br, _version);
		readTileEntities(_br, true);
	}

	private void writeBlocks(BinaryWriter _bw)
	{
		_bw.Write(X);
		_bw.Write(Z);
		_bw.Write(heights);
		byte[] buf = new byte[Chunk2.ChunkBlockXDim * Chunk2.ChunkBlockZDim * 4];
		foreach (ChunkData layer in layers)
		{
			_bw.Write(layer != null);
			if (layer != null)
			{
				layer.Write(_bw, null, false, buf);
			}
		}
	}

	private void writeTileEntities(BinaryWriter _bw, bool _eStreamMode)
	{
		_bw.Write(tileEntities.Count);
		foreach (TileEntity te in tileEntities.Values)
		{
			_bw.Write((int)te.GetTileEntityType());
			te.write(_bw, _eStreamMode);
		}
	}

	private void readTileEntities(BinaryReader _br, bool _eStreamMode)
	{
		tileEntities.Clear();
		for (int i = _br.ReadInt32(); i > 0; i--)
		{
			TileEntity te = TileEntity.Instantiate((TileEntityType)_br.ReadInt32(), this);
			te.read(_br, _eStreamMode);
			tileEntities[te.localChunkPos] = te;
		}
	}

	public void load(BinaryReader _br, uint _version)
	{
		readBlocks(_br, _version);
		entityStubs.Clear();
		for (int i = _version >= 10 ? _br.ReadInt32() : 0; i > 0; i--)
		{
			entityStubs.Add(EntityBase.read(_br));
		}
		tileEntities.Clear();
		if (_version >= 11)
		{
			readTileEntities(_br, false);
		}
		NeedsSaveToDisk = false;
	}

	private void readBlocks(BinaryReader _br, uint _version)
	{
		X = _br.ReadInt32();
		Z = _br.ReadInt32();
		_br.Read(heights, 0, heights.Length);
		for (int y = 0; y < layers.Length; y++)
		{
			layers[y] = null;
			if (_br.ReadBoolean())
			{
				layers[y] = new ChunkData();
				layers[y].Read(_br, null, _version, false);
				layers[y].RecountSpecialBlocks();
			}
		}
	}

	public override string ToString()
	{
		return string.Format("chunk_{0}_{1}", X, Z);
	}
}
