using System.IO;

/// <summary>
/// The game's state as the server shares it with its clients (NetPackage_GameStats): whether the
/// game runs or is over.
/// </summary>
public class GameStats
{
	public static GameStats Instance = new GameStats();

	public EnumGameState gameState;

	public void Read(BinaryReader _br)
	{
		gameState = (EnumGameState)_br.ReadByte();
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((byte)gameState);
	}
}
