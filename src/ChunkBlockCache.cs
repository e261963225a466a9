/*
 * Answers block reads from a fixed-size grid of chunks that Init fills, and sends any position
 * outside the grid to the world. GetBlock finds a position's grid cell by subtracting the origin
 * chunk that Init recorded. Init never empties a cell, so a cell whose chunk was missing keeps
 * what an earlier Init stored until Clear runs.
 */
using System;

/// <summary>
/// Caches chunks for a block region. Positions inside the grid read from the cached chunk, others
/// fall back to world.
/// </summary>
public class ChunkBlockCache : IBlockAccess
{
    private int xChunkOffset;
    private int zChunkOffset;
    private Chunk[,] chunks;
    private World world;

    /// <summary>
    /// The grid is _dim by _dim chunks, so the chunk span Init covers on each axis must fit within
    /// _dim.
    /// </summary>
    public ChunkBlockCache(int _dim)
    {
        chunks = new Chunk[_dim, _dim];
    }

    public void Init(World world, int x, int y, int z, int sx, int sy, int sz)
    {
        this.world = world;
        // Shifting by 4 converts block coordinates to 16-block chunk coordinates, flooring
        // negatives, e.g. -1 >> 4 is -1.
        xChunkOffset = (x >> 4);
        zChunkOffset = (z >> 4);
        // sx and sz are treated as end block coordinates, so loops run from the start chunk up to
        // and including the end chunk.
        int lastChunkX = sx >> 4;
        int lastChunkZ = sz >> 4;
        for (int i = xChunkOffset; i <= lastChunkX; i++)
        {
            for (int j = zChunkOffset; j <= lastChunkZ; j++)
            {
                Chunk chunk = world.ChunkCache.GetChunkSync(i, j);
                if (chunk != null)
                {
                    chunks[i - xChunkOffset, j - zChunkOffset] = chunk;
                }
            }
        }
    }

    public void Clear()
    {
        // The length is rows times columns because Array.Clear walks the two-dimensional array as
        // one flat run, so every cell becomes null.
        Array.Clear(chunks, 0, chunks.GetLength(0) * chunks.GetLength(1));
    }

    public BlockValue GetBlock(int _x, int _y, int _z)
    {
        // Heights outside 0 to 255 read as empty rather than indexing a chunk.
        if (_y < 0) return BlockValue.Air;
        if (_y >= Chunk2.ChunkBlockYDim) return BlockValue.Air;

        // Example: with an origin at block x -40 the offset is -3, so block x -20 (chunk -2) lands
        // in cell 1, and -20 & 15 = 12 gives its column inside that chunk.
        int cx = (_x >> 4) - xChunkOffset;
        int cz = (_z >> 4) - zChunkOffset;
        if (cx >= 0 && cx < chunks.GetLength(0) && cz >= 0 && cz < chunks.GetLength(1))
        {
            Chunk chunk = chunks[cx, cz];
            // A grid cell that got no chunk in Init reads as empty and does not consult the world.
            if (chunk == null)
            {
                return BlockValue.Air;
            }

            return chunk.GetBlock(_x & 15, _y, _z & 15);
        }

        return world.GetBlock(_x, _y, _z);
    }
}
