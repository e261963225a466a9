using System.IO;

/// <summary>
/// The sky manager's state, one Instance, as PackageSkyManager carries it. The sky here
/// follows the world time and is drawn by the engine's stand-in, so it holds nothing of its own.
/// </summary>
public class SkyManager
{
	public static SkyManager Instance = new SkyManager();

	public void Read(BinaryReader _br)
	{
	}

	public void Write(BinaryWriter _bw)
	{
	}
}
