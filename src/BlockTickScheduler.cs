/*
 * Drives block updates every game tick. On the server it first runs due scheduled ticks in the
 * order of TickEntryComparer, then randomly ticks blocks in the active chunks. On any side with a
 * local player it also fires display ticks around that player. Before a block's UpdateTick runs,
 * the code checks that the surrounding area is loaded and that the stored block id still matches.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class BlockTickScheduler
{
	public bool ForceTickCheck;
    private int randomSeed;
	private World world;
	private bool tickEvenChunks;
	/// <summary>
	/// tickList sets the order in which entries run, and tickSet gives quick duplicate checks;
	/// every add and remove must touch both, or TickUpdates throws.
	/// </summary>
	private SortedList tickList = new SortedList(new TickEntryComparer());
	private HashSet<TickEntry> tickSet = new HashSet<TickEntry>();

	public BlockTickScheduler(World _world)
	{
		world = _world;
        randomSeed = new System.Random().Next();
	}

	public void Tick(HashSet<long> _activeChunks, EntityPlayer _thePlayer)
	{
        if (!GameManager.bTickingActive)
        {
            return;
        }
        if (!world.IsRemote())
        {
            TickUpdates(false);
        }
        if (!world.IsRemote())
        {
            tickBlocksAndAmbiance(_activeChunks, tickEvenChunks);
            // tickEvenChunks flips on every server tick and is passed to tickBlocksAndAmbiance.
            tickEvenChunks = !tickEvenChunks;
        }

        if (_thePlayer != null)
        {
            RandomDisplayUpdates(MathUtil.FloorToInt(_thePlayer.PosX), MathUtil.FloorToInt(_thePlayer.PosY), MathUtil.FloorToInt(_thePlayer.PosZ));
        }
	}

	public void ScheduleTick(int _x, int _y, int _z, int _blockId, int _delay)
	{
		TickEntry tickNextTickListEntry = new TickEntry(_x, _y, _z, _blockId);
		// A range of 8 requires the 17-block cube centred on the target to be loaded.
		byte range = 8;
		// With ForceTickCheck set, the block is updated at once, ignoring _delay, instead of being
		// queued.
		if (ForceTickCheck)
		{
			if (world.IsAreaLoaded(tickNextTickListEntry.X - range, tickNextTickListEntry.Y - range, tickNextTickListEntry.Z - range, tickNextTickListEntry.X + range, tickNextTickListEntry.Y + range, tickNextTickListEntry.Z + range))
			{
				BlockValue blockValue = world.GetBlock(tickNextTickListEntry.X, tickNextTickListEntry.Y, tickNextTickListEntry.Z);
				if (blockValue.Type == tickNextTickListEntry.Id && blockValue.Type > 0)
				{
					Block.Blocks[blockValue.Type].UpdateTick(world, tickNextTickListEntry.X, tickNextTickListEntry.Y, tickNextTickListEntry.Z, blockValue);
				}
			}
		}
		else
		{
			if (world.IsAreaLoaded(_x - range, _y - range, _z - range, _x + range, _y + range, _z + range))
			{
				if (_blockId > 0)
				{
					// The due time is the current world time plus _delay; for example, a delay of
					// 20 at time 1000 runs at 1020 or later.
					tickNextTickListEntry.SetTime((ulong)_delay + world.worldTime);
				}
				// If an equal entry is already queued, nothing is added, so the earlier schedule
				// stands.
				if (!tickSet.Contains(tickNextTickListEntry))
				{
					tickSet.Add(tickNextTickListEntry);
                    tickList.Add(tickNextTickListEntry, null);
				}
			}
		}
	}

	private bool TickUpdates(bool _force)
	{
		int count = tickList.Count;
        if (count != tickSet.Count)
        {
            throw new Exception("Tick list is out of sync");
        }

        // At most 1000 entries run per call, and the rest wait for later ticks.
        if (count > 1000)
        {
            count = 1000;
        }
		for (int i = 0; i < count; i++)
		{
			TickEntry entry = (TickEntry)tickList.GetKey(0);
            // The loop stops at the first entry that is not yet due, taking the head of the
            // comparer order as the earliest; _force skips this check.
            if (!_force && entry.ScheduledTime > world.worldTime)
            {
                break;
            }
            // The entry is removed before the area check, so a tick whose area is not loaded is
            // discarded rather than retried.
            tickList.Remove(entry);
            tickSet.Remove(entry);

			byte range = 8;
			if (!world.IsAreaLoaded(entry.X - range, entry.Y - range, entry.Z - range, entry.X + range, entry.Y + range, entry.Z + range))
			{
				continue;
			}
			BlockValue blockValue = world.GetBlock(entry.X, entry.Y, entry.Z);
			if (blockValue.Type == entry.Id && blockValue.Type > 0)
			{
				Block.Blocks[blockValue.Type].UpdateTick(world, entry.X, entry.Y, entry.Z, blockValue);
			}
		}
        return tickList.Count != 0;
	}

    private void RandomDisplayUpdates(int _x, int _y, int _z)
    {
        int range = Constants.cDistanceRandomDisplayUpdates;
        for (int i = 0; i < 1000; i++)
        {
            // Next(range) - Next(range) gives an offset from -(range-1) to range-1 that favours
            // values near zero, so the samples cluster around the player.
            int x = _x + world.GetRand().Next(range) - world.GetRand().Next(range);
            int y = _y + world.GetRand().Next(range) - world.GetRand().Next(range);
            int z = _z + world.GetRand().Next(range) - world.GetRand().Next(range);
            if (y > 0 && y < Chunk2.ChunkBlockYDim)
            {
                BlockValue blockValue = world.GetBlock(x, y, z);
                if (blockValue.Type > 0)
                {
                    Block.Blocks[blockValue.Type].RandomDisplayTick(world, x, y, z, blockValue);
                }
            }
        }
    }

	private void tickBlocksAndAmbiance(HashSet<long> _activeChunkSet, bool _bTickEvenChunks)
	{
		foreach (long position in _activeChunkSet)
		{
            // Each active chunk is picked with a chance of 0.25 per call.
            if (UnityEngine.Random.value < 0.25f)
			{
				Chunk chunkSync = world.ChunkCache.GetChunkSync(position);
				if (chunkSync == null)
				{
					continue;
				}
				if (chunkSync.IsLocked)
				{
					continue;
				}
                Vector3i startPos = chunkSync.GetWorldPos();
				for (int i = 0; i < Chunk2.ChunkBlockYDim; i++)
				{
                    ChunkData array = chunkSync.GetChunkBlockLayer(i);
					// Layers whose GetSpecialCount is zero are skipped, and every other layer gets
					// three random columns.
					if (array == null || array.GetSpecialCount() == 0)
					{
						continue;
					}
					for (int j = 0; j < 3; j++)
					{
                        // The seed advances by an integer recurrence that wraps on overflow;
                        // masking with 15 keeps cx and cz in 0..15 even when the value is
                        // negative.
                        randomSeed = randomSeed * 3 + 1013904223;
                        int rnd = randomSeed >> 2;
                        int cx = rnd & 15;
						int cz = rnd >> 8 & 15;
						BlockValue blockValue = array.GetBlock(cx, cz);
                        Block block = Block.Blocks[blockValue.Type];
						if (block != null && block.IsRandomTicked())
						{
                            block.UpdateTick(world, cx + startPos.x, i, cz + startPos.z, blockValue);
						}
					}
				}
			}
		}
	}
}
