/// <summary>
/// Terrain generator contract: seeded, it fills and decorates chunks and gives a biome provider.
/// </summary>
public interface ITerrainGenerationMethod
{
    void GenerateTerrain(World worldData, Chunk chunk, System.Random _random);
    void DecorateWorld(World worldData, Chunk chunk, System.Random _random);
    void setWorldSeed(int seed);
    WorldBiomeProvider getBiomeProvider();
}
