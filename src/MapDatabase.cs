using System.Collections.Generic;

/// <summary>
/// A player's map: for each chunk it knows, a piece of 16 x 16 map colours.
/// </summary>
public class MapDatabase
{
	public Dictionary<int, ushort[]> pieces = new Dictionary<int, ushort[]>();

	public void Add(List<int> _chunks, List<ushort[]> _mapPieces)
	{
		for (int i = 0; i < _chunks.Count; i++)
		{
			pieces[_chunks[i]] = _mapPieces[i];
		}
	}
}
