using System.IO;

/// <summary>
/// The file main.ttw of a world or a save: the world's bounds in chunks, its time, the chunk
/// provider, the next entity id and the spawn flags.
/// </summary>
public class WorldFileHeader
{
	public const uint cVersion = 1;

	public Vector2i posWorldMin = new Vector2i(-4, -4);

	public Vector2i posWorldMax = new Vector2i(4, 4);

	public ulong worldTime;

	public string chunkProvider = "ChunkProviderGenerateFlat";

	public int nextEntityID;

	public bool bSpawnBiomeEntities;

	public bool bSpawnPOIEntites;

	public bool bSpawnDynamicEntites;

	public void SetFrom(World _world, IChunkProvider _chunkProvider)
	{
		posWorldMin = _world.posWorldMin;
		posWorldMax = _world.posWorldMax;
		worldTime = _world.worldTime;
		nextEntityID = _world.nextEntityID;
		chunkProvider = _chunkProvider.GetType().Name;
	}

	/// <summary>
	/// A missing file leaves the values as they are and returns false.
	/// </summary>
	public bool Load(string _path)
	{
		if (!File.Exists(_path))
		{
			return false;
		}
		using (BinaryReader br = new BinaryReader(File.OpenRead(_path)))
		{
			if (new string(br.ReadChars(4)) != "ttw\0")
			{
				throw new IOException("Wrong world header: " + _path);
			}
			br.ReadUInt32();
			posWorldMin = new Vector2i(br.ReadInt32(), br.ReadInt32());
			posWorldMax = new Vector2i(br.ReadInt32(), br.ReadInt32());
			worldTime = br.ReadUInt64();
			chunkProvider = br.ReadString();
			nextEntityID = br.ReadInt32();
			bSpawnBiomeEntities = br.ReadBoolean();
			bSpawnPOIEntites = br.ReadBoolean();
			bSpawnDynamicEntites = br.ReadBoolean();
		}
		return true;
	}

	public void Save(string _path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(_path));
		using (BinaryWriter bw = new BinaryWriter(File.Create(_path)))
		{
			bw.Write("ttw\0".ToCharArray());
			bw.Write(cVersion);
			bw.Write(posWorldMin.x);
			bw.Write(posWorldMin.y);
			bw.Write(posWorldMax.x);
			bw.Write(posWorldMax.y);
			bw.Write(worldTime);
			bw.Write(chunkProvider);
			bw.Write(nextEntityID);
			bw.Write(bSpawnBiomeEntities);
			bw.Write(bSpawnPOIEntites);
			bw.Write(bSpawnDynamicEntites);
		}
	}
}
