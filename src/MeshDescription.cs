/// <summary>
/// One mesh of the chunks: the class of its texture atlas, by name, and the atlas once loaded.
/// </summary>
public class MeshDescription
{
	public string TextureAtlasClass = "TextureAtlas";

	public int index;

	public TextureAtlas textureAtlas;

	public void Init(int _index, TextureAtlas _textureAtlas)
	{
		index = _index;
		textureAtlas = _textureAtlas;
	}

	/// <summary>
	/// Forgets the loaded meshes.
	/// </summary>
	public static void Cleanup()
	{
		BlockDescriptions.descriptionsList = new MeshDescription[0];
	}
}
