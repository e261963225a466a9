using System.IO;

/// <summary>
/// The look a player chose in the options (its class and skin), sent with its request to spawn.
/// </summary>
public class PlayerProfile
{
	public string PlayerClass = string.Empty;

	public int SkinIndex;

	public static PlayerProfile Read(BinaryReader _br)
	{
		return new PlayerProfile { PlayerClass = _br.ReadString(), SkinIndex = _br.ReadInt32() };
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(PlayerClass);
		_bw.Write(SkinIndex);
	}
}
