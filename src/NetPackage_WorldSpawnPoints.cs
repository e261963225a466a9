/*
 * Carries a spawn point list. Read builds a new list from the stream, and Process passes it to
 * SetSpawnPointList when a world exists. The size estimate is 20 per point, or 0 before any list
 * is set.
 */
using System.IO;

public class NetPackage_WorldSpawnPoints : Package
{
	protected SpawnPointList spawnPoints;

	public NetPackage_WorldSpawnPoints()
	{
	}

	public NetPackage_WorldSpawnPoints(SpawnPointList _spawnPoints)
	{
		spawnPoints = _spawnPoints;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.WorldSpawnPoints;
	}

	public override void Read(BinaryReader _reader)
	{
		spawnPoints = new SpawnPointList();
		spawnPoints.Read(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		spawnPoints.Write(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world != null)
		{
			_netConnectionCallback.SetSpawnPointList(spawnPoints);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return (spawnPoints != null) ? (spawnPoints.Count * 20) : 0;
	}
}
