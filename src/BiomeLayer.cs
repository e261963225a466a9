/// <summary>
/// A layer of blocks a biome lays down.
/// </summary>
public class BiomeLayer
{
}
