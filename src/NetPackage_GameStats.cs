/*
 * Sends a serialized snapshot of game statistics. The constructor writes the stats into a byte
 * array once. Write and Read carry that array behind a signed 16-bit length, so the snapshot must
 * stay under 32768 bytes. Process loads the bytes into the shared GameStats instance and then
 * calls OnUpdateTick on the game state manager.
 */
using System.IO;

public class NetPackage_GameStats : Package
{
	private byte[] bytes;

	public NetPackage_GameStats()
	{
	}

	public NetPackage_GameStats(GameStats _gs)
	{
		MemoryStream memoryStream = new MemoryStream();
		_gs.Write(new BinaryWriter(memoryStream));
		bytes = memoryStream.ToArray();
	}

	public override PackageType GetPackageType()
	{
		return PackageType.GameStats;
	}

	public override void Read(BinaryReader _reader)
	{
		int count = _reader.ReadInt16();
		bytes = _reader.ReadBytes(count);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((short)bytes.Length);
		_writer.Write(bytes, 0, bytes.Length);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world != null)
		{
			GameStats.Instance.Read(new BinaryReader(new MemoryStream(bytes)));
			_netConnectionCallback.GetGameStateManager().OnUpdateTick();
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 60;
	}
}
