/// <summary>
/// Stores a grid of ChunkBlockXDim by ChunkBlockZDim cells as two flat arrays indexed by x + (z
/// &lt;&lt; xPow): a packed 32-bit BlockValue per cell, and a metadata byte beside it. SetBlock
/// keeps running counts of non-empty cells and of cells whose Block reports IsRandomTicked.
/// RecountSpecialBlocks rebuilds both counts from scratch, for example after a Read that fills
/// blocks directly. Read picks a decoder by save version, and Write emits raw little-endian blocks
/// plus metadata, which Read takes back through its version-above-8 path. Reset zeroes both arrays
/// so a pooled instance can be reused.
/// </summary>
public class ChunkData : IMemoryPoolableObject
{
    private BlockValue[] blocks;
    private byte[] metadata;
    private int xPow;
    private int zPow;
    /// <summary>
    /// Number of cells with a non-zero type, kept by SetBlock and rebuilt by RecountSpecialBlocks.
    /// </summary>
    private int blockCount;
    private int specialCount;
    /// <summary>
    /// Sizes are powers of two taken from Chunk2, so with xPow 4 and zPow 4 each array would hold
    /// 16 * 16 = 256 entries.
    /// </summary>
    public ChunkData ()
    {
        xPow = Chunk2.ChunkBlockXPow;
        zPow = Chunk2.ChunkBlockZPow;
        int sizeX = 1 << this.xPow;
        int sizeZ = 1 << this.zPow;
        this.blocks = new BlockValue[sizeX * sizeZ];
        this.metadata = new byte[sizeX * sizeZ];
    }

    /// <summary>
    /// Counts four bytes per block, the raw block section that Write emits; the metadata bytes are
    /// not included.
    /// </summary>
    public int GetSizeInBytes ()
    {
        int sizeX = 1 << xPow;
        int sizeZ = 1 << zPow;
        return sizeX * sizeZ * 4;
    }

    /// <summary>
    /// _y is the z coordinate, and x varies fastest: with xPow 4, (3, 2) maps to 3 + 32 = 35. There
    /// is no bounds check, so x past the row width lands in the next row.
    /// </summary>
    public BlockValue GetBlock (int _x, int _y)
    {
        return blocks[_x + (_y << xPow)];
    }

    public BlockValue GetBlock (int _offs)
    {
        return blocks[_offs];
    }

    public void SetBlock (int _x, int _y, uint _fullBlock)
    {
        SetBlock(_x + (_y << xPow), _fullBlock);
    }

    /// <summary>
    /// The full value is stored first, then the counters follow the old and new types. Going from
    /// empty to non-empty adds a block, plus a special if the new type is random-ticked, and the
    /// reverse removes them. A swap between two non-empty types only moves specialCount when the
    /// flag differs: a random-ticked type replaced by a plain one decrements it and leaves
    /// blockCount alone.
    /// </summary>
    public void SetBlock (int _offs, uint _fullBlock)
    {
        uint oldType = blocks[_offs].rawData & BlockValue.TypeMask;
        uint newType = _fullBlock & BlockValue.TypeMask;
        blocks[_offs].rawData = _fullBlock;
        // Without the Block registry the counters are left untouched; RecountSpecialBlocks can
        // rebuild them later.
        if (Block.Blocks == null)
        {
            return;
        }

        Block oldBlock = Block.Blocks[oldType];
        Block newBlock = Block.Blocks[newType];
        if (oldType == 0U && newType != 0U)
        {
            this.blockCount++;
            if (newBlock != null && newBlock.IsRandomTicked())
                specialCount++;
        }
        else if (oldType != 0U && newType == 0U)
        {
            this.blockCount--;
            if (oldBlock != null && oldBlock.IsRandomTicked())
                specialCount--;
        }
        else if (oldBlock != null && oldBlock.IsRandomTicked() && newBlock != null && !newBlock.IsRandomTicked())
        {
            specialCount--;
        }
        else if (oldBlock != null && !oldBlock.IsRandomTicked() && newBlock != null && newBlock.IsRandomTicked())
        {
            specialCount++;
        }
    }

    public byte GetMetadata (int _offs)
    {
        return metadata[_offs];
    }

    public byte GetMetadata (int _x, int _y)
    {
        return metadata[_x + (_y << xPow)];
    }

    public void SetMetadata (int _x, int _y, byte _v)
    {
        metadata[_x + (_y << xPow)] = _v;
    }

    public void SetMetadata (int _offs, byte _v)
    {
        metadata[_offs] = _v;
    }

    /// <summary>
    /// blockCount and specialCount keep their old values here.
    /// </summary>
    public void Reset ()
    {
        System.Array.Clear(this.blocks, 0, this.blocks.Length);
        System.Array.Clear(this.metadata, 0, this.metadata.Length);
    }

    public void ClearMetadata ()
    {
        System.Array.Clear(this.metadata, 0, this.metadata.Length);
    }

    /// <summary>
    /// Folds a neighbour coordinate back by one dimension, then packs it. With a dimension of 16, x
    /// = -1 becomes 15 and z = 16 becomes 0, giving offset 15. A value more than one dimension
    /// outside stays out of range.
    /// </summary>
    public static int WrapToOffset (int _x, int _z)
    {
        if (_x < 0)
        {
            _x += Chunk2.ChunkBlockXDim;
        }

        if (_z < 0)
        {
            _z += Chunk2.ChunkBlockZDim;
        }

        if (_x >= Chunk2.ChunkBlockXDim)
        {
            _x -= Chunk2.ChunkBlockXDim;
        }

        if (_z >= Chunk2.ChunkBlockZDim)
        {
            _z -= Chunk2.ChunkBlockZDim;
        }

        return _x + (_z << Chunk2.ChunkBlockXPow);
    }

    /// <summary>
    /// The low ChunkBlockXPow bits are x and the rest is z: offset 35 with a power of 4 gives x 3
    /// and z 2.
    /// </summary>
    public static int GetLocalX (int _offset)
    {
        return _offset & Chunk2.ChunkBlockXMask;
    }

    public static int GetLocalZ (int _offset)
    {
        return _offset >> Chunk2.ChunkBlockXPow;
    }

    public void RecountSpecialBlocks ()
    {
        this.blockCount = 0;
        specialCount = 0;
        int sizeX = 1 << this.xPow;
        int sizeZ = 1 << this.zPow;
        for (int x = 0; x < sizeX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                int type = this.GetBlock(x, z).Type;
                if (type > 0)
                {
                    this.blockCount++;
                    if (Block.Blocks[type].IsRandomTicked())
                    {
                        specialCount++;
                    }
                }
            }
        }
    }

    public int GetSpecialCount ()
    {
        return specialCount;
    }

    /// <summary>
    /// The format depends on version: up to 2 is legacy, 3 is a serialized uint[], 4 and later versions
    /// are raw little-endian. Metadata follows only for version
    /// above 8 and non-network reads, which matches Write.
    /// </summary>
    public void Read (System.IO.BinaryReader stream, System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter, uint _version, bool _bNetworkRead)
    {
        if (_version <= 2U)
        {
            this.ReadVersion2(stream);
        }
        else if (_version <= 3U)
        {
            this.ReadFormatted(stream, formatter);
        }
        else if (_version <= 4U)
        {
            this.ReadVersion4(stream, formatter);
        }
        else
        {
            // Four bytes per block, lowest first, so the bytes 01 02 00 00 decode to 0x0201 = 513.
            var data = stream.ReadBytes((1 << xPow) * (1 << zPow) * 4);
            for (int i = 0; i < this.blocks.Length; i++)
            {
                this.blocks[i].rawData = ((uint)data[i * 4]) + ((uint)data[i * 4 + 1] << 8) + ((uint)data[i * 4 + 2] << 16) + ((uint)data[i * 4 + 3] << 24);
            }
        }

        if (_version > 8U && !_bNetworkRead)
        {
            this.metadata = stream.ReadBytes((1 << xPow) * (1 << zPow));
        }
    }

    /// <summary>
    /// Only uint[] gets past the temporary binder, and the finally block restores the caller's
    /// binder even when Deserialize throws.
    /// </summary>
    public void ReadFormatted (System.IO.BinaryReader stream, System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter)
    {
        System.Runtime.Serialization.SerializationBinder previousBinder = formatter.Binder;
        formatter.Binder = new BlockArrayBinder();
        uint[] values;
        try
        {
            values = (uint[])formatter.Deserialize(stream.BaseStream);
        }
        finally
        {
            formatter.Binder = previousBinder;
        }

        for (int i = 0; i < values.Length; i++)
        {
            this.blocks[i].rawData = values[i];
        }
    }

    public void ReadVersion4 (System.IO.BinaryReader stream, System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter)
    {
        var data = stream.ReadBytes((1 << xPow) * (1 << zPow) * 4);
        for (int i = 0; i < this.blocks.Length; i++)
        {
            this.blocks[i].rawData = ((uint)data[i * 4]) + ((uint)data[i * 4 + 1] << 8) + ((uint)data[i * 4 + 2] << 16) + ((uint)data[i * 4 + 3] << 24);
        }
    }

    /// <summary>
    /// One type byte per block, then a SmartArray that supplies each block's Meta.
    /// </summary>
    public void ReadVersion2 (System.IO.BinaryReader stream)
    {
        var types = new byte[(1 << xPow) * (1 << zPow)];
        stream.Read(types, 0, (1 << xPow) * (1 << zPow));
        for (int i = 0; i < types.Length; i++)
        {
            this.blocks[i].Type = types[i];
        }

        SmartArray metaArray = new SmartArray(xPow, 0, zPow);
        metaArray.read(stream);
        for (int m = 0; m < types.Length; m++)
        {
            this.blocks[m].Meta = metaArray.get(m % Chunk2.ChunkBlockXDim, 0, m / Chunk2.ChunkBlockZDim);
        }

        // The second meta array of this version has no bits in the value any more: it is read
        // past.
        new SmartArray(xPow, 0, zPow).read(stream);
    }

    /// <summary>
    /// Each block goes into _tempSaveBuf low byte first, the order Read decodes. The whole buffer
    /// is written, so its length decides how many bytes go out; metadata follows only on
    /// non-network writes.
    /// </summary>
    public void Write (System.IO.BinaryWriter stream, System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter, bool _bNetworkWrite, byte[] _tempSaveBuf)
    {
        for (int i = 0; i < this.blocks.Length; i++)
        {
            uint raw = this.blocks[i].rawData;
            _tempSaveBuf[i * 4] = (byte)(raw & 255U);
            _tempSaveBuf[i * 4 + 1] = (byte)((raw >> 8) & 255U);
            _tempSaveBuf[i * 4 + 2] = (byte)((raw >> 16) & 255U);
            _tempSaveBuf[i * 4 + 3] = (byte)((raw >> 24) & 255U);
        }

        stream.Write(_tempSaveBuf);
        if (!_bNetworkWrite)
        {
            stream.Write(this.metadata);
        }
    }

    public int GetSaveSize ()
    {
        return this.blocks.Length * 4 + 8;
    }

    /// <summary>
    /// Any type name other than uint[] throws SerializationException, so ReadFormatted fails
    /// instead of building some other object.
    /// </summary>
    private sealed class BlockArrayBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override System.Type BindToType (string assemblyName, string typeName)
        {
            if (typeName == typeof(uint[]).FullName)
                return typeof(uint[]);

            throw new System.Runtime.Serialization.SerializationException("Unexpected type in chunk data: " + typeName);
        }
    }
}
