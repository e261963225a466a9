/*
 * Holds one block position with a packed BlockValue and a light-update flag, and reads or writes
 * it as a binary record. Equality uses the coordinates and block type, and the hash uses the
 * coordinates only, so equal records always hash alike.
 */
using System;
using System.IO;

public class BlockPosType
{
	public BlockPosType()
	{
	}

	public BlockPosType(int _x, int _y, int _z, uint _fullBlock)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
		this.blockValue.rawData = _fullBlock;
		this.updateLight = false;
	}

	public BlockPosType(int _x, int _y, int _z, uint _fullBlock, bool _updateLight) : this(_x, _y, _z, _fullBlock)
	{
		this.updateLight = _updateLight;
	}

	public BlockPosType(Vector3i _blockPos, BlockValue _blockValue, bool _updateLight) : this(_blockPos.x, _blockPos.y, _blockPos.z, _blockValue.rawData, _updateLight)
	{
	}

	/// <summary>
	/// Meta, damage, rotation, texture and updateLight are ignored, so two records at the same cell
	/// with the same type are equal.
	/// </summary>
	public override bool Equals(object other)
	{
		BlockPosType blockPosType = other as BlockPosType;
		return !object.ReferenceEquals(blockPosType, null) && this.x == blockPosType.x && this.y == blockPosType.y && this.z == blockPosType.z && this.blockValue.Type == blockPosType.blockValue.Type;
	}

	public override int GetHashCode()
	{
		// Arithmetic is unchecked and may wrap; for (1, 2, 3) the hash is 8976890 + 1962262 + 3 =
		// 10939155.
		return this.x * 8976890 + this.y * 981131 + this.z;
	}

	public static bool operator ==(BlockPosType point1, BlockPosType point2)
	{
		return (object.ReferenceEquals(point1, null) && object.ReferenceEquals(point2, null)) || (!object.ReferenceEquals(point1, null) && point1.Equals(point2));
	}

	public static bool operator !=(BlockPosType point1, BlockPosType point2)
	{
		return !(point1 == point2);
	}

	/// <summary>
	/// Field order must match Write: three Int32, one UInt32 and one Boolean, 17 bytes per record.
	/// </summary>
	public void Read(BinaryReader _br)
	{
		this.x = _br.ReadInt32();
		this.y = _br.ReadInt32();
		this.z = _br.ReadInt32();
		this.blockValue.rawData = _br.ReadUInt32();
		this.updateLight = _br.ReadBoolean();
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.x);
		_bw.Write(this.y);
		_bw.Write(this.z);
		_bw.Write(this.blockValue.rawData);
		_bw.Write(this.updateLight);
	}

	public int x;

	public int y;

	public int z;

	public bool updateLight;

	public BlockValue blockValue;
}
