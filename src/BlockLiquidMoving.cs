/*
 * Simulates flowing liquid on scheduled ticks. Each tick recomputes the cell's level (meta) from
 * its four horizontal neighbours and the cell above, then writes the new level and reschedules,
 * removes the cell, or turns it into the static sibling. Level 0 is full, higher values are
 * thinner, values of 8 and up mark falling liquid, and a negative result means no liquid. Once the
 * level is settled, the liquid falls into the cell below if it can, and otherwise spreads sideways
 * toward the directions with the shortest path to a drop. maxNeighborsFull is shared state:
 * UpdateTick resets it and getHeightIfLower counts into it during getLowestHeight, so the reset
 * must come before that scan.
 */
using UnityEngine;

public class BlockLiquidMoving : BlockLiquid
{
	private const int MaxLiquidMeta = 8;

	/// <summary>
	/// Static sibling resolved from the "LiquidStatic" property, or air when that property is
	/// absent; its Meta is overwritten before each use.
	/// </summary>
	private BlockValue liquidStaticValue;

	/// <summary>
	/// Number of full (level 0) horizontal neighbours found during the current tick's
	/// getLowestHeight scan.
	/// </summary>
	private int maxNeighborsFull = 0;

	public BlockLiquidMoving()
	{
	}

	public override void ResolveSiblingBlock()
	{
		base.ResolveSiblingBlock();
		if (Properties.Values.ContainsKey("LiquidStatic"))
		{
			liquidStaticValue = ItemBase.GetItem(Properties.Values["LiquidStatic"]).ToBlockValue();
		}
		else
		{
			liquidStaticValue = BlockValue.Air;
		}
	}

	/// <summary>
	/// How much the level grows per sideways step. With 1, levels 1 to 7 can be reached, and a
	/// result of 8 or more stops the spread.
	/// </summary>
	public virtual byte LiquidMovementDecreaseAmount()
	{
		return 1;
    }

	private void SetToBlockLiquidStaticIfNotRemote(Chunk2 world, int x, int y, int z, BlockValue blockValue)
	{
		// Copies the cell's current level into the shared static value before writing it, so the
		// conversion keeps the level.
		liquidStaticValue.Meta = world.GetBlock(x, y, z).Meta;
		world.SetBlockRPC(new Vector3i(x, y, z), liquidStaticValue);
	}

	private int getLowestHeight(Chunk2 world, Vector3i blockPos)
	{
		// -100 means nothing has been found yet, because getHeightIfLower treats any negative
		// accumulator as empty. With no liquid neighbours the result stays -100. Neighbours at 3,
		// 5 and a falling 9 give 0, since falling liquid counts as 0.
		int metaMin = -100;
		metaMin = getHeightIfLower(world, blockPos.x - 1, blockPos.y, blockPos.z, metaMin);
		metaMin = getHeightIfLower(world, blockPos.x + 1, blockPos.y, blockPos.z, metaMin);
		metaMin = getHeightIfLower(world, blockPos.x, blockPos.y, blockPos.z - 1, metaMin);
		metaMin = getHeightIfLower(world, blockPos.x, blockPos.y, blockPos.z + 1, metaMin);
		return metaMin;
	}

	public override void UpdateTick(Chunk2 _world, int _x, int _y, int _z, BlockValue _blockValue)
	{
		Vector3i _blockPos = new Vector3i(_x, _y, _z);
		byte liquidMovementDecreaseAmount = LiquidMovementDecreaseAmount();

		bool reschedule = true;
		int x = _blockPos.x;
		int y = _blockPos.y;
		int z = _blockPos.z;
		Vector3i vector3i = _blockPos - Vector3i.up;
		BlockValue block = _world.GetBlock(vector3i);

		// A full (0) or absent level skips the recomputation and makes the cell static, but the
		// fall and spread steps below still run.
		var currentMeta = GetLiquidHeight(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
		if (currentMeta <= 0)
		{
			SetToBlockLiquidStaticIfNotRemote(_world, x, y, z, _blockValue);
		}
		else
		{
			// Reset before getLowestHeight, which increments it.
			maxNeighborsFull = 0;
			var neighborMeta = getLowestHeight(_world, _blockPos);

			// If the lowest neighbour is 2 and the decrease is 1, the result is 3. A neighbour at
			// 7 gives 8, which is out of range, so the cell drains (-1); so does having no liquid
			// neighbour.
			var newMeta = neighborMeta + liquidMovementDecreaseAmount;
			if (newMeta >= 8 || neighborMeta < 0)
			{
				newMeta = -1;
			}

			var blockAbove = _world.GetBlock(x, y + 1, z);
			var meta = GetLiquidHeight(_world, x, y + 1, z, blockAbove);
			// Liquid above takes priority: the cell becomes falling liquid, keeping a falling
			// level as it is and adding 8 to a settled one, so 3 above gives 11.
			if (meta >= 0)
			{
				if (meta >= 8)
				{
					newMeta = meta;
				}
				else
				{
					newMeta = meta + 8;
				}
			}

			// Two or more full neighbours turn water into a full source, but only over a block
			// that passes IsMovementBlocked, or over full liquid of the same material.
			if (maxNeighborsFull >= 2 && Material == BlockMaterial.water) // water
			{
				if (Block.Blocks[block.Type].IsMovementBlocked(vector3i, block, null))
				{
					newMeta = 0;
				} else
					if (Block.Blocks[block.Type].Material == Material && block.Meta == 0)
				{
					newMeta = 0;
				}
			} 

			// A changed level is written and the tick is rescheduled, and -1 removes the cell. An
			// unchanged level means the cell has settled and becomes static; reschedule is always
			// true here.
			if (newMeta != currentMeta)
			{
				currentMeta = newMeta;
				if (currentMeta < 0)
				{
					_world.SetBlockRPC(_blockPos, BlockValue.Air);
				}
				else
				{
					// Rereads the block so that only Meta changes and its other fields are kept.
					var blockValue2 = _world.GetBlock(x, y, z);
					blockValue2.Meta = (byte)currentMeta;
					_world.SetBlockRPC(_blockPos, blockValue2);
					((World)_world).TickScheduler.ScheduleTick(x, y, z, liquidID, GetTickRate());
				}
			}
			else if (reschedule)
			{
				SetToBlockLiquidStaticIfNotRemote(_world, x, y, z, _blockValue);
			}
		}

		// The liquid falls into the cell below unless it was just removed (level -1) or that cell
		// holds the same material, lava, or a water-blocking block. Level 3 lands as 11.
		if (currentMeta >= 0 && IsLiquidBlockBelowGravity(_world, x, y - 1, z, block))
		{
			if (currentMeta >= 8)
			{
				var newBlockValue = new BlockValue((uint)liquidID);
				newBlockValue.Meta = (byte)currentMeta;
				_world.SetBlockRPC(vector3i, newBlockValue);
			}
			else
			{
				var newBlockValue = new BlockValue((uint)liquidID);
				newBlockValue.Meta = (byte)(currentMeta + 8);
				_world.SetBlockRPC(vector3i, newBlockValue);
			}
		}
		else if (currentMeta >= 0)
		{
			// Spreads sideways only from a full cell or when the cell below blocks water.
			if (currentMeta == 0 || IsWaterBlocking(_world, x, y - 1, z))
			{
				var adjustedGravDirection = GetAdjustedGravDirection(_world, x, y, z);
				// Falling liquid spreads as level 1. Level 6 with a decrease of 1 gives 7 and
				// still spreads; level 7 gives 8 and the spread stops.
				var newMeta = currentMeta + liquidMovementDecreaseAmount;
				if (currentMeta >= 8)
				{
					newMeta = 1;
				}

				if (newMeta >= 8)
				{
					return;
				}

				// Indexes 0 to 3 are -x, +x, -z and +z, the same order as in getHeightAdjusted.
				if (adjustedGravDirection[0])
				{
					liquidSetStateIfNeeded(_world, x - 1, y, z, newMeta);
				}

				if (adjustedGravDirection[1])
				{
					liquidSetStateIfNeeded(_world, x + 1, y, z, newMeta);
				}

				if (adjustedGravDirection[2])
				{
					liquidSetStateIfNeeded(_world, x, y, z - 1, newMeta);
				}

				if (adjustedGravDirection[3])
				{
					liquidSetStateIfNeeded(_world, x, y, z + 1, newMeta);
				}
			}
		}
	}

	private void liquidSetStateIfNeeded(Chunk2 world, int x, int y, int z, int _meta)
	{
		// Writes only where the target is neither this material nor lava and does not block water,
		// so an existing cell of this liquid is never overwritten.
		if (IsLiquidBlockBelowGravity(world, x, y, z, world.GetBlock(x, y, z)))
		{
			var newBlockValue = new BlockValue((uint)liquidID);
			newBlockValue.Meta = (byte)_meta;
			world.SetBlockRPC(new Vector3i(x, y, z), newBlockValue);
		}
	}

	/// <summary>
	/// Depth-first search for the nearest drop. _steps is the step count and _fromDirection the direction just
	/// taken; the search never steps straight back and stops after 4 steps. Returns 1000 when no
	/// drop is found.
	/// </summary>
	private int getHeightAdjusted(Chunk2 world, int _x, int _y, int _z, int _steps, int _fromDirection)
	{
		// A cost of 1000 means no drop was reached.
		var metaMin = 1000;
		{
			for (var k = 0; k < 4; ++k)
			{
				// Skips the direction opposite to _fromDirection; 0/1 and 2/3 are the opposite
				// pairs.
				if (k == 0 && _fromDirection == 1 || k == 1 && _fromDirection == 0 || k == 2 && _fromDirection == 3 || k == 3 && _fromDirection == 2)
				{
					continue;
				}

				var x = _x;
				var y = _y;
				var z = _z;

				switch (k)
				{
					case 0: --x;
						break;
					case 1: ++x;
						break;
					case 2: --z;
						break;
					case 3: ++z;
						break;
				}

				// Cells that block water and full cells of this liquid cannot be passed.
				if (IsWaterBlocking(world, x, y, z) || Block.Blocks[world.GetBlock(x, y, z).Type].Material == Material && world.GetBlock(x, y, z).Meta == 0)
				{
					continue;
				}

				if (!IsWaterBlocking(world, x, y - 1, z))
				{
					return _steps;
				}

				// Recursion stops at depth 4. Searches start at 1, so a result is 1 to 4, or 1000.
				if (_steps >= 4)
				{
					continue;
				}

				var metaMinInner = getHeightAdjusted(world, x, y, z, _steps + 1, k);
				if (metaMinInner < metaMin)
				{
					metaMin = metaMinInner;
				}
			}

			return metaMin;
		}
	}

	/// <summary>
	/// Reused buffers: each call returns the same array instance, so the caller must read it before
	/// the next call.
	/// </summary>
	private readonly bool[] gravDirections = new bool[4];
	private readonly int[] gravDirectionCosts = new int[4];

	private bool[] GetAdjustedGravDirection(Chunk2 world, int x, int y, int z)
	{
		{
			for (var k = 0; k < 4; ++k)
			{
				// Defaults to 1000 for a direction that cannot be passed.
				gravDirectionCosts[k] = 1000;
				var x2 = x;
				var y2 = y;
				var z2 = z;
				switch (k)
				{
					case 0: --x2;
						break;
					case 1: ++x2;
						break;
					case 2: --z2;
						break;
					case 3: ++z2;
						break;
				}

				if (IsWaterBlocking(world, x2, y2, z2) || Block.Blocks[world.GetBlock(x2, y2, z2).Type].Material == Material && world.GetBlock(x2, y2, z2).Meta == 0)
				{
					continue;
				}

				if (!IsWaterBlocking(world, x2, y2 - 1, z2))
				{
					// An immediate drop costs 0; otherwise the cost is the number of steps to the
					// nearest drop.
					gravDirectionCosts[k] = 0;
				}
				else
				{
					gravDirectionCosts[k] = getHeightAdjusted(world, x2, y2, z2, 1, k);
				}
			}

			var metaMin = gravDirectionCosts[0];
			for (var l = 1; l < 4; ++l)
			{
				if (gravDirectionCosts[l] < metaMin)
				{
					metaMin = gravDirectionCosts[l];
				}
			}

			// Every direction tied at the lowest cost is chosen. If all costs are 1000, every
			// direction is chosen, including blocked ones, which liquidSetStateIfNeeded then
			// filters out.
			for (var i1 = 0; i1 < 4; ++i1)
			{
				gravDirections[i1] = gravDirectionCosts[i1] == metaMin;
			}

			return gravDirections;
		}
	}

	/// <summary>
	/// Air never blocks. Any other block decides through IsMovementBlocked.
	/// </summary>
	private bool IsWaterBlocking(Chunk2 world, int _x, int _y, int _z)
	{
		var blockValue = world.GetBlock(_x, _y, _z);
		var type = blockValue.Type;
		// Type 0 is air.
		if (type == 0)
		{
			return false;
		}

		var block = Block.Blocks[type];
		return block.IsMovementBlocked(new Vector3i(_x, _y, _z), blockValue, null);
	}

	private int getHeightIfLower(Chunk2 world, int _x, int _y, int _z, int _metaMin)
	{
		var blockValue = world.GetBlock(_x, _y, _z);
		var metaValue = GetLiquidHeight(world, _x, _y, _z, blockValue);
		// A negative level means no liquid, and the accumulator is left unchanged.
		if (metaValue < 0)
		{
			return _metaMin;
		}

		if (metaValue == 0)
		{
			maxNeighborsFull++;
		}

		if (metaValue >= 8)
		{
			metaValue = 0;
		}

		// A negative accumulator takes the new value; otherwise the smaller of the two is kept.
		// Starting from -100, a value of 4 gives 4, and a following 2 gives 2.
		return _metaMin >= 0 && metaValue >= _metaMin ? _metaMin : metaValue;
	}

	private bool IsLiquidBlockBelowGravity(Chunk2 world, int _x, int _y, int _z, BlockValue block)
	{
		// True only where the target could receive this liquid.
		var m = Block.Blocks[block.Type].Material;
		if (m == Material)
		{
			return false;
		}

		if (m == BlockMaterial.lava)
		{
			return false;
		}

		return !IsWaterBlocking(world, _x, _y, _z);
	}

	public override void OnBlockAddedToChunk(Chunk2 _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
		base.OnBlockAddedToChunk(_world, _chunk, _x, _y, _z, _blockValue);
		// Only the non-remote side schedules ticks, and only for the moving type itself.
		if (_blockValue.Type == liquidID && !_world.IsRemote())
		{
			((World)_world).TickScheduler.ScheduleTick(_x, _y, _z, liquidID, GetTickRate());
		}
	}
}
