using System.Collections.Generic;

/// <summary>
/// What a block's explosion spares: the blocks its ExplosionBlocksToIgnore property names, comma
/// separated.
/// </summary>
public class Explosion
{
	private string[] blockNamesToIgnore;

	public Explosion(DynamicProperties _properties)
	{
		blockNamesToIgnore = _properties.Values.ContainsKey("ExplosionBlocksToIgnore") ? _properties.Values["ExplosionBlocksToIgnore"].Split(',') : new string[0];
	}

	/// <summary>
	/// The types of the blocks the explosion leaves whole.
	/// </summary>
	public int[] GetBlocksToIgnore()
	{
		List<int> types = new List<int>();
		foreach (string name in blockNamesToIgnore)
		{
			types.Add(ItemBase.GetItem(name.Trim()).type);
		}
		return types.ToArray();
	}
}
