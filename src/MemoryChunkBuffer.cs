/*
 * Collects one chunk's bytes in memory and writes them to the region file manager when the stream
 * is closed.
 */
using System;
using System.IO;

class MemoryChunkBuffer : MemoryStream
{
    private String directory;
    private int chunkX;
    private int chunkZ;
    private RegionFileManager regionFileManager;

    public MemoryChunkBuffer(RegionFileManager _regionFileManager, String _dir, int _x, int _z)
        : base(8096)
    {
        directory = _dir;
        chunkX = _x;
        chunkZ = _z;
        regionFileManager = _regionFileManager;
    }

    public override void Close()
    {
        byte[] buffer = base.GetBuffer();
        // Shifting by 4 floors division by 16, so chunk (-1, 17) lies in region (-1, 1).
        String fileName = RegionFileAccessAbstract.MakeFilename(chunkX >> 4, chunkZ >> 4);
        // GetBuffer returns the whole backing array, so only the first Length bytes are passed on.
        regionFileManager.WriteChunk(directory + "/" + fileName, new Coordinate((short)chunkX, (short)chunkZ), buffer, (int)Length);
    }
}
