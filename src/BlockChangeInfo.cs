using System.IO;

/// <summary>
/// A block set at a position, as NetPackage_SetBlock carries it.
/// </summary>
public class BlockChangeInfo
{
	public Vector3i pos;

	public BlockValue blockValue;

	public BlockChangeInfo()
	{
	}

	public BlockChangeInfo(Vector3i _pos, BlockValue _blockValue)
	{
		pos = _pos;
		blockValue = _blockValue;
	}

	public void Read(BinaryReader _br)
	{
		pos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		blockValue = new BlockValue(_br.ReadUInt32());
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(pos.x);
		_bw.Write(pos.y);
		_bw.Write(pos.z);
		_bw.Write(blockValue.rawData);
	}
}
