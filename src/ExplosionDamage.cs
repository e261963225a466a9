/*
 * Works out which blocks an explosion damages by casting rays from the cell that holds the
 * explosion point. Explode walks each ray in short steps, and a ray loses power with distance and
 * with block resistance. Damage builds up per cell in damagedBlocks, keyed by a packed position. A
 * cell whose damage passes the maximum gets OnExploded and becomes type 0. Callers read the
 * dictionary as the result; apart from the OnExploded calls, the world is only read here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionDamage
{
	public ExplosionDamage(World _world, EntityBase _entity, float _exX, float _exY, float _exZ, float _size)
	{
		this.isDone = false;
		this.random = new UnityEngine.Random();
		this.damagedBlocks = new Dictionary<long, BlockPosType>();
		this.world = _world;
		this.entity = _entity;
		this.size = _size;
		this.originX = GamePaths.FloorToInt(_exX);
		this.originY = GamePaths.FloorToInt(_exY);
		this.originZ = GamePaths.FloorToInt(_exZ);
	}

	private long PackPosition(int _x, int _y, int _z)
	{
		// Keeps the low 20 bits of each coordinate, so coordinates wrap every 1048576, and -1
		// packs the same as 1048575.
		return ((long)_z & 1048575L) << 40 | ((long)_y & 1048575L) << 20 | ((long)_x & 1048575L);
	}

	public void Explode(GameManager _gameManager, int _playerIdx)
	{
		// The origin is entered first with Air's data; rays only change entries whose type is
		// non-zero.
		this.damagedBlocks[this.PackPosition(this.originX, this.originY, this.originZ)] = new BlockPosType(this.originX, this.originY, this.originZ, BlockValue.Air.rawData);
		float savedSize = this.size;
		int gridSize = (int)this.size;
		for (int i = 0; i < gridSize; i++)
		{
			for (int j = 0; j < gridSize; j++)
			{
				for (int k = 0; k < gridSize; k++)
				{
					// Only cells on the surface of the gridSize^3 cube give ray directions, normalised
					// below to unit length.
					if (i == 0 || i == gridSize - 1 || j == 0 || j == gridSize - 1 || k == 0 || k == gridSize - 1)
					{
						// Maps an index in 0..gridSize-1 to -1..1. With size 16, gridSize is 16,
						// and 16^3 - 14^3 = 1352 surface cells give rays.
						double dirX = i / (gridSize - 1f) * 2f - 1f;
						double dirY = j / (gridSize - 1f) * 2f - 1f;
						double dirZ = k / (gridSize - 1f) * 2f - 1f;
						double length = Math.Sqrt(dirX * dirX + dirY * dirY + dirZ * dirZ);
						dirX /= length;
						dirY /= length;
						dirZ /= length;
						// Each ray starts with between 0.7 and 1.3 times size.
						float power = this.size * (0.7f + UnityEngine.Random.value * 0.6f);
						double rayX = this.originX + 0.5;
						double rayY = this.originY + 0.5;
						double rayZ = this.originZ + 0.5;
						float stepLength = 0.3f;
						while (power > 0f)
						{
							int blockX = GamePaths.FloorToInt(rayX);
							int blockY = GamePaths.FloorToInt(rayY);
							int blockZ = GamePaths.FloorToInt(rayZ);
							BlockValue block = this.world.GetBlock(blockX, blockY, blockZ);
							int rawType = block.Type;
							if (rawType != 0)
							{
								if (!Block.Blocks[rawType].Material.IsLiquid)
								{
									int damage = 0;
									float resistance = Block.Blocks[rawType].GetExplosionResistance(this.entity);
									if (resistance > 0f)
									{
										// A resistant block costs (resistance + 0.3) * 0.3 power,
										// and the damage is the remaining power doubled and
										// rounded; zero resistance deals maximum damage.
										power -= (resistance + 0.3f) * stepLength;
										damage = (int)UnityEngine.Mathf.Round(2f * power);
									}
									else
									{
										damage = Constants.cMaxBlockDamage;
									}
									if (power > 0f)
									{
										long key = this.PackPosition(blockX, blockY, blockZ);
										BlockPosType blockPos = (!this.damagedBlocks.ContainsKey(key)) ? null : this.damagedBlocks[key];
										if (blockPos == null || blockPos.blockValue.Type != 0)
										{
											if (blockPos == null)
											{
												blockPos = new BlockPosType(blockX, blockY, blockZ, block.rawData);
												this.damagedBlocks[key] = blockPos;
											}
											// Damage adds to what earlier rays left on this cell,
											// so overlapping rays wear a block down.
											damage += blockPos.blockValue.Damage;
											if (damage > Constants.cMaxBlockDamage)
											{
												Block.Blocks[blockPos.blockValue.Type].OnExploded(_gameManager.World, blockX, blockY, blockZ, _playerIdx);
												blockPos.blockValue.Damage = 0;
												// Type 0 marks the cell as destroyed, so later rays
												// pass it without calling OnExploded again.
												blockPos.blockValue.Type = 0;
											}
											else
											{
												blockPos.blockValue.Damage = (byte)damage;
											}
										}
									}
								}
							}
							rayX += dirX * stepLength;
							rayY += dirY * stepLength;
							rayZ += dirZ * stepLength;
							// Each 0.3 step also costs 0.225 power, so a ray of power 16 through
							// air lasts about 71 steps, roughly 21 blocks.
							power -= stepLength * 0.75f;
						}
					}
				}
			}
		}
		this.size *= 2f;
		this.size = savedSize;
	}

	public void SetEnabled(bool _b)
	{
	}

	public bool isDone;

	private UnityEngine.Random random;

	private World world;

	public int originX;

	public int originY;

	public int originZ;

	public EntityBase entity;

	public float size;

	public Dictionary<long, BlockPosType> damagedBlocks;

	public BlockPosType currentBlock;
}
