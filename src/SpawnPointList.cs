using System.Collections.Generic;
using System.IO;

/// <summary>
/// The world's player start points, as the server sends them to a client.
/// </summary>
public class SpawnPointList : List<Vector3i>
{
	public SpawnPointList()
	{
	}

	public SpawnPointList(IEnumerable<Vector3i> _points) : base(_points)
	{
	}

	public void Read(BinaryReader _br)
	{
		for (int i = _br.ReadInt32(); i > 0; i--)
		{
			Add(new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32()));
		}
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(Count);
		foreach (Vector3i pos in this)
		{
			_bw.Write(pos.x);
			_bw.Write(pos.y);
			_bw.Write(pos.z);
		}
	}
}
