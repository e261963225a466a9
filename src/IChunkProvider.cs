/// <summary>
/// Gives the world its chunks: loaded from disk or generated, and saved back.
/// </summary>
public interface IChunkProvider
{
	void Init(World _world);

	Chunk GetChunk(int _x, int _z);

	void MakePersistent();

	DynamicPrefabDecorator GetDynamicPrefabDecorator();

	DynamicEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator();

	bool IsDecorationsEnabled();

	void SetDecorationsEnabled(bool _bEnabled);

	void ReloadAllChunks();
}
