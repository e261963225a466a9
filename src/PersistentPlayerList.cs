using System.Collections.Generic;
using System.IO;

/// <summary>
/// The players who joined the game, by id, as the server keeps them and sends them to a client.
/// </summary>
public class PersistentPlayerList
{
	public Dictionary<string, PersistentPlayerData> Players = new Dictionary<string, PersistentPlayerData>();

	public static PersistentPlayerList Read(BinaryReader _br)
	{
		PersistentPlayerList list = new PersistentPlayerList();
		for (int i = _br.ReadInt32(); i > 0; i--)
		{
			PersistentPlayerData data = PersistentPlayerData.Read(_br);
			list.Players[data.PlayerId] = data;
		}
		return list;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(Players.Count);
		foreach (PersistentPlayerData data in Players.Values)
		{
			data.Write(_bw);
		}
	}

	public static void WriteEmpty(BinaryWriter _bw)
	{
		_bw.Write(0);
	}
}
