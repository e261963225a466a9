/*
 * Loads a named block model once per name into a shared static cache and then stamps it onto
 * chunks. Decorate averages the height map under the model's footprint to choose its height and
 * passes that to CreateDecorationAt. CreateDecorationAt turns the cached model for the requested
 * direction, fills the ground below the model with the first layer block of the local biome,
 * writes the model's blocks and turns the model back. Every decorator built for the same name
 * shares one model object, so both the cache and the model are locked while in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabRoadDecorator
{
	public PrefabRoadDecorator(World _worldData, WorldBiomeProviderFromImage _biomeprovider, WorldBiomes _genrules, PoiMapElement _poielement, System.Random _rand, ArrayWithOffset<byte> _heightmap)
	{
		this.world = _worldData;
		this.biomes = _genrules;
		this.poiElement = _poielement;
		this.biomeProvider = _biomeprovider;
		this.heightMap = _heightmap;
		this.random = _rand;
		try
		{
			// The cache is static and shared by all instances, so lookups and inserts are locked;
			// a newly loaded model is rotated once before caching, so every later instance gets
			// that rotated copy.
			lock (PrefabRoadDecorator.prefabCache)
			{
				if (!PrefabRoadDecorator.prefabCache.ContainsKey(_poielement.m_sModelName))
				{
					this.prefab = new Prefab();
					this.prefab.Load(_poielement.m_sModelName);
					this.prefab.RotateY(true);
					PrefabRoadDecorator.prefabCache.Add(_poielement.m_sModelName, this.prefab);
				}
				else
				{
					PrefabRoadDecorator.prefabCache.TryGetValue(_poielement.m_sModelName, out this.prefab);
				}
			}
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.LogError(exception.ToString());
			UnityEngine.Debug.LogError(exception.StackTrace);
		}
		// Collects each distinct nonzero block type in the model, with zero skipped as empty;
		// CreateDecorationAt uses this list to decide which existing blocks may be overwritten.
		for (int i = 0; i < this.prefab.size.y; i++)
		{
			for (int j = 0; j < this.prefab.size.x; j++)
			{
				for (int k = 0; k < this.prefab.size.z; k++)
				{
					int type = this.prefab.m_Blocks[j, i, k].Type;
					if (type != 0 && !this.prefabBlockTypes.Contains(type))
					{
						this.prefabBlockTypes.Add(type);
					}
				}
			}
		}
	}

	public Vector3i getBoundingBox()
	{
		return new Vector3i(this.prefab.size.x, this.prefab.size.y, this.prefab.size.z);
	}

	public Vector3i BlockSize
	{
		get
		{
			return this.prefab.size;
		}
	}

	public byte Decorate(Chunk chunk, int blockX, int blockZ, int iLastY, int iDirection)
	{
		// The placement turns the shared model and back, so it holds the model meanwhile.
		lock (this.prefab)
		{
			int worldX = chunk.getBlockWorldPosX(blockX);
			int worldZ = chunk.getBlockWorldPosZ(blockZ);
			int height = 0;
			int minHeight = 255;
			int count = 0;
			// Sums the heights over the footprint in world coordinates and tracks the lowest
			// ground and the cell count; the inner loop stops at the first cell of a column that
			// lies outside the height map.
			for (int i = worldX; i < worldX + this.prefab.size.x; i++)
			{
				for (int j = worldZ; j < worldZ + this.prefab.size.z; j++)
				{
					if (!this.heightMap.Contains(i, j))
					{
						break;
					}
					height += this.heightMap[i, j];
					minHeight = ((this.heightMap[i, j] >= minHeight) ? minHeight : this.heightMap[i, j]);
					count++;
				}
			}
			// Example: cells at 60, 62, 62 and 64 sum to 248 and average 62, so with a surface
			// offset of 0 blockY is 63. When no cell is covered, nothing is placed and 0 is
			// returned.
			if (count != 0)
			{
				height /= count;
				height = height + 1 + this.poiElement.m_iSurfaceOffset;
				this.CreateDecorationAt(chunk, blockX, height, blockZ, minHeight, iDirection);
			}
			return (byte)height;
		}
	}

	protected void CreateDecorationAt(Chunk c, int blockX, int blockY, int blockZ, int groundYmin, int iDirection)
	{
		// Directions 3, 5 and 7 rotate the shared model; it is turned back at the end.
		switch (iDirection)
		{
		case 3:
			this.prefab.RotateY(true);
			break;
		case 5:
			this.prefab.RotateY(false);
			break;
		case 7:
			this.prefab.RotateY(false);
			this.prefab.RotateY(false);
			break;
		default:
			break;
		}
		int offsetZ = 0;
		// Both offsets stay zero, so model column j always maps to chunk column blockX + j.
		int offsetX = 0;
		// The model fills rows prefabBottomY to blockY - 1, and rows from the lowest ground up to
		// prefabBottomY get biome soil. The loop runs to blockY + 5, but rows at or above blockY
		// write nothing.
		int prefabBottomY = blockY - this.prefab.size.y;
		int topY = blockY + 5;
		for (int i = groundYmin; i < topY; i++)
		{
			for (int j = 0; j < this.prefab.size.x; j++)
			{
				for (int k = 0; k < this.prefab.size.z; k++)
				{
					if (i < prefabBottomY)
					{
						int worldX = c.getBlockWorldPosX(j + blockX - offsetX);
						int worldZ = c.getBlockWorldPosZ(k + blockZ - offsetZ);
						// The biome is looked up for each column at world coordinates; an unknown
						// key is logged and that cell is left unchanged.
						uint key = this.biomeProvider.getBiomeAt(worldX, worldZ);
						BiomeDefinition biomeDefinition;
						this.biomes.GetBiomeMap().TryGetValue(key, out biomeDefinition);
						if (biomeDefinition == null)
						{
							UnityEngine.Debug.LogWarning(string.Format("Invalid biomecolor {0:X} at position {1},{2}", key, worldX, worldZ));
						}
						else
						{
							Decoration.SetDecorationBlock(this.world, c, j + blockX - offsetX, i, k + blockZ - offsetZ, biomeDefinition.m_Layers[0].m_Block.m_BlockValue);
						}
					}
					else if (i < blockY)
					{
						BlockValue blockValue = this.prefab.m_Blocks[j, i - prefabBottomY, k];
						int decorationBlockType = Decoration.GetDecorationBlockType(this.world, c, j + blockX - offsetX, i, k + blockZ - offsetZ);
						// An existing block is replaced unless it is one of the model's own types;
						// for those, the model block wins only when it is nonzero with an equal or
						// lower type number, so air in the model never clears model blocks already
						// placed.
						if (!this.prefabBlockTypes.Contains(decorationBlockType) || (blockValue.Type <= decorationBlockType && blockValue.Type != 0))
						{
							Decoration.SetDecorationBlock(this.world, c, j + blockX - offsetX, i, k + blockZ - offsetZ, blockValue);
						}
					}
				}
			}
		}
		// Opposite turns undo the rotation from the start, which returns the shared model to its
		// cached orientation.
		switch (iDirection)
		{
		case 3:
			this.prefab.RotateY(false);
			break;
		case 5:
			this.prefab.RotateY(true);
			break;
		case 7:
			this.prefab.RotateY(true);
			this.prefab.RotateY(true);
			break;
		default:
			break;
		}
	}

	public override string ToString()
	{
		return "A prefab decorator";
	}

	private Prefab prefab;

	private System.Random random;

	private ArrayWithOffset<byte> heightMap;

	private WorldBiomeProviderFromImage biomeProvider;

	private WorldBiomes biomes;

	private PoiMapElement poiElement;

	private World world;

	private List<int> prefabBlockTypes = new List<int>();

	private static Dictionary<string, Prefab> prefabCache = new Dictionary<string, Prefab>();
}
