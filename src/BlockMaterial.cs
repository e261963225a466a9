using System.Collections.Generic;

/// <summary>
/// What a block is made of, as Data/Config/materials.xml sets it: light opacity, hardness,
/// resistance, liquid or ground cover, glue, and the particle and surface categories.
/// </summary>
public class BlockMaterial
{
	public static Dictionary<string, BlockMaterial> materials = new Dictionary<string, BlockMaterial>();

	public static BlockMaterial air = new BlockMaterial();

	public static BlockMaterial water = new BlockMaterial();

	public static BlockMaterial lava = new BlockMaterial();

	public string id;

	public int LightOpacity;

	public float Hardness;

	public float Resistance;

	public bool IsLiquid;

	public bool IsGroundCover;

	public int StabilityGlue;

	public int FertileLevel;

	public bool IsPlant;

	public string ParticleCategory;

	public string ParticleDestroyCategory;

	public string SurfaceCategory;
}
