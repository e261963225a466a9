using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simulates an explosion by casting rays outward from the block under the centre. Results are only
/// collected in damagedBlocks; this class does not set blocks in the world itself.
/// </summary>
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

	/// <summary>
	/// Keeps the low 20 bits of each coordinate, so coordinates 2^20 apart share a key. A negative
	/// value keeps its two's-complement low bits, e.g. -1 becomes 0xFFFFF.
	/// </summary>
	private long PackPosition(int _x, int _y, int _z)
	{
		return ((long)_z & 1048575L) << 40 | ((long)_y & 1048575L) << 20 | ((long)_x & 1048575L);
	}

	public void Explode(GameManager _gameManager, int _playerIdx)
	{
		// The origin is recorded first, so rays reaching it reuse this entry instead of reading
		// the world block.
		this.damagedBlocks[this.PackPosition(this.originX, this.originY, this.originZ)] = new BlockPosType(this.originX, this.originY, this.originZ, BlockValue.Air.rawData);
		float num = this.size;
		// A size below 1 casts no rays, leaving only the origin entry.
		int num2 = (int)this.size;
		for (int i = 0; i < num2; i++)
		{
			for (int j = 0; j < num2; j++)
			{
				for (int k = 0; k < num2; k++)
				{
					// Only cells on the surface of the num2^3 cube give ray directions, normalised
					// below to unit length.
					if (i == 0 || i == num2 - 1 || j == 0 || j == num2 - 1 || k == 0 || k == num2 - 1)
					{
						double num3 = i / (num2 - 1f) * 2f - 1f;
						double num4 = j / (num2 - 1f) * 2f - 1f;
						double num5 = k / (num2 - 1f) * 2f - 1f;
						double num6 = Math.Sqrt(num3 * num3 + num4 * num4 + num5 * num5);
						num3 /= num6;
						num4 /= num6;
						num5 /= num6;
						// Each ray starts with 0.7 to 1.3 times size as its power.
						float num7 = this.size * (0.7f + UnityEngine.Random.value * 0.6f);
						double num8 = (double)this.originX + 0.5;
						double num9 = (double)this.originY + 0.5;
						double num10 = (double)this.originZ + 0.5;
						float num11 = 0.3f;
						while (num7 > 0f)
						{
							int num12 = GamePaths.FloorToInt(num8);
							int num13 = GamePaths.FloorToInt(num9);
							int num14 = GamePaths.FloorToInt(num10);
							BlockValue block = this.world.GetBlock(num12, num13, num14);
							int rawType = (int)block.Type;
							// Type 0 and liquids cost nothing here; they only take the per-step
							// decay below.
							if (rawType != 0)
							{
								if (!Block.Blocks[rawType].Material.IsLiquid)
								{
									int num15 = 0;
									float num16 = Block.Blocks[rawType].GetExplosionResistance(this.entity);
									if (num16 > 0f)
									{
										// Each step is 0.3 long. For example, resistance 2 costs
										// (2 + 0.3) * 0.3 = 0.69 power, and damage is twice the
										// power left, rounded.
										num7 -= (num16 + 0.3f) * num11;
										num15 = (int)UnityEngine.Mathf.Round(2f * num7);
									}
									else
									{
										// Zero or negative resistance means the block takes
										// maximum damage at once.
										num15 = (int)Constants.cMaxBlockDamage;
									}
									if (num7 > 0f)
									{
										long num17 = this.PackPosition(num12, num13, num14);
										BlockPosType blockPos = (!this.damagedBlocks.ContainsKey(num17)) ? null : this.damagedBlocks[num17];
										// Entries already turned to type 0 are skipped, so a
										// destroyed block is not destroyed again by later rays.
										if (blockPos == null || blockPos.blockValue.Type != 0)
										{
											if (blockPos == null)
											{
												blockPos = new BlockPosType(num12, num13, num14, block.rawData);
												this.damagedBlocks[num17] = blockPos;
											}
											// Damage adds up over all rays that hit the same
											// block.
											num15 += (int)blockPos.blockValue.Damage;
											if (num15 > (int)Constants.cMaxBlockDamage)
											{
												Block.Blocks[(int)blockPos.blockValue.Type].OnExploded(_gameManager.World, num12, num13, num14, _playerIdx);
												blockPos.blockValue.Damage = 0;
												blockPos.blockValue.Type = 0;
											}
											else
											{
												blockPos.blockValue.Damage = (byte)num15;
											}
										}
									}
								}
							}
							num8 += num3 * num11;
							num9 += num4 * num11;
							num10 += num5 * num11;
							// Every step also loses 0.225 power, so a ray always ends even through
							// empty space.
							num7 -= num11 * 0.75f;
						}
					}
				}
			}
		}
		this.size *= 2f;
		this.size = num;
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
