using System.Collections.Generic;
using System.IO;

/// <summary>
/// What the server keeps of a player who joined, by its id (the player's name), and tells every
/// client: the players it let in (its ACL).
/// </summary>
public class PersistentPlayerData
{
	public string PlayerId;

	public HashSet<string> ACL = new HashSet<string>();

	public PersistentPlayerData(string _playerId)
	{
		PlayerId = _playerId;
	}

	public static PersistentPlayerData Read(BinaryReader _br)
	{
		PersistentPlayerData data = new PersistentPlayerData(_br.ReadString());
		for (int i = _br.ReadInt32(); i > 0; i--)
		{
			data.ACL.Add(_br.ReadString());
		}
		return data;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(PlayerId);
		_bw.Write(ACL.Count);
		foreach (string id in ACL)
		{
			_bw.Write(id);
		}
	}
}
