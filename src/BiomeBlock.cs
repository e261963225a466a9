/// <summary>
/// A decoration block a biome scatters.
/// </summary>
public class BiomeBlock
{
}
