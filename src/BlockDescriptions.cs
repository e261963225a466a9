/// <summary>
/// The meshes a chunk is drawn with, by index into Chunk.Meshes and MeshDescription.meshes.
/// </summary>
public class BlockDescriptions
{
	public const int MESH_OPAQUE = 0;

	public const int MESH_GRASS = 1;

	public const int MESH_LEAVES = 2;

	public const int MESH_DECALS = 3;

	public const int MESH_WATER = 4;

	public const int MESH_TOTAL = 5;

	public static MeshDescription[] descriptionsList = new MeshDescription[0];

	/// <summary>
	/// Set: the chunks are drawn with the shader that shows the blocks' stability, which the
	/// meshes' vertex colours hold in their alpha.
	/// </summary>
	public static bool bDebugStability;

	public static void setShader(bool _bDebugStability)
	{
		bDebugStability = _bDebugStability;
		UnityEngine.Shader.SetGlobalFloat("_DebugStability", _bDebugStability ? 1f : 0f);
	}
}
