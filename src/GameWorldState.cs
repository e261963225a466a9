using System.IO;

/// <summary>
/// The state of the game world as the server syncs it (NetPackageGameWorldStateSync): its time.
/// </summary>
public struct GameWorldState
{
	public static GameWorldState None;

	public ulong worldTime;

	public void Read(BinaryReader _br)
	{
		worldTime = _br.ReadUInt64();
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(worldTime);
	}
}
