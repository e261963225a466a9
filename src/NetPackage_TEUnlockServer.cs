/*
 * Asks the game manager to run TEUnlockServer for a block position in a cluster, passing a loot
 * entity id along.
 */
using System.IO;

public class NetPackage_TEUnlockServer : Package
{
	public NetPackage_TEUnlockServer()
	{
	}

	public NetPackage_TEUnlockServer(int _clrIdx, int _x, int _y, int _z, int _lootEntityId)
	{
		this.clrIdx = _clrIdx;
		this.x = _x;
		this.y = _y;
		this.z = _z;
		this.lootEntityId = _lootEntityId;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.TEUnlockServer;
	}

	public override void Read(BinaryReader _br)
	{
		// The cluster index travels as 16 bits, then x, y, z and the loot entity id as four ints,
		// 18 bytes in all.
		this.clrIdx = _br.ReadUInt16();
		this.x = _br.ReadInt32();
		this.y = _br.ReadInt32();
		this.z = _br.ReadInt32();
		this.lootEntityId = _br.ReadInt32();
	}

	public override void Write(BinaryWriter _bw)
	{
		base.Write(_bw);
		_bw.Write((ushort)this.clrIdx);
		_bw.Write(this.x);
		_bw.Write(this.y);
		_bw.Write(this.z);
		_bw.Write(this.lootEntityId);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// The three coordinates are recombined into a single Vector3i.
		_world.GetGameManager().TEUnlockServer(this.clrIdx, new Vector3i(this.x, this.y, this.z), this.lootEntityId);
	}

	public override int GetEstimatedPackageSize()
	{
		return 10;
	}

	private int clrIdx;

	private int x;

	private int y;

	private int z;

	private int lootEntityId;
}
