using System.Collections.Generic;

/// <summary>
/// A dictionary whose entries can be marked for removal while it is walked, and removed after.
/// </summary>
public class DictionarySave<TKey, TValue> : Dictionary<TKey, TValue>
{
	public delegate void DictionaryRemoveCallback(TKey _key);

	private List<TKey> marked = new List<TKey>();

	public void MarkToRemove(TKey _key)
	{
		marked.Add(_key);
	}

	/// <summary>
	/// Each marked key is handed to the callback, which removes its entry.
	/// </summary>
	public void RemoveAllMarked(DictionaryRemoveCallback _callback)
	{
		foreach (TKey key in marked)
		{
			_callback(key);
		}
		marked.Clear();
	}
}
