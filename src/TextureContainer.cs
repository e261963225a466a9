using UnityEngine;

/// <summary>
/// The skins an entity's model can wear.
/// </summary>
public class TextureContainer : MonoBehaviour
{
	public Texture2D[] textures = new Texture2D[0];
}
