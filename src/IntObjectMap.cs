using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// dictionary where the keys are ints and the values are objects.
/// </summary>
public class IntObjectMap
{
	private const float LoadFactor = 0.75f;

	/// <summary>
	/// Array of HashEntries representing this map.
	/// </summary>
	private HashEntry[] table;
	
	/// <summary>
	/// number of HashEntries in this map.
	/// </summary>
	private int count;
	
	/// <summary>
	/// if size hits this number then it will resize this map.
	/// </summary>
	private int threshold;
	
	/// <summary>
	/// value that tracks how many the hashmap has been changed.
	/// </summary>
	private volatile int modCount;
	
	private HashSet<int> keys;

	public IntObjectMap()
	{
		keys = new HashSet<int>();
		threshold = 12;
		table = new HashEntry[16];
	}
	
	/// <summary>
	/// returns a uniqley distributed hash from the key by using binary xors.
	/// </summary>
	private static int ComputeHash(int a)
	{
		a ^= a >> 20 ^ a >> 12;
		return a ^ a >> 7 ^ a >> 4;
	}
	
	/// <summary>
	/// returns the array index from the given hash and the map length.
	/// </summary>
	private static int IndexFor(int a, int b)
	{
		return a & b - 1;
	}
	
	public object Lookup(int _p)
	{
		int i = ComputeHash(_p);

		// go straight to the zone of interest rather then looping.
		for (HashEntry hashEntry = table[IndexFor(i, table.Length)]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == _p)
			{
				return hashEntry.value;
			}
		}
		
		return null;
	}

	public bool ContainsKey(int _item)
	{
		return GetEntry(_item) != null;
	}

	private HashEntry GetEntry(int a)
	{
		int i = ComputeHash(a);
		
		for (HashEntry hashEntry = table[IndexFor(i, table.Length)]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == a)
			{
				return hashEntry;
			}
		}
		
		return null;
	}
	
	public void Put(int _key, object _value)
	{
		keys.Add(_key);
		int i = ComputeHash(_key);
		int j = IndexFor(i, table.Length);
		
		for (HashEntry hashEntry = table[j]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == _key)
			{
				hashEntry.value = _value;
				return;
			}
		}
		
		modCount++;
		AddEntry(i, _key, _value, j);
	}
	
	private void Resize(int a)
	{
		HashEntry[] objArray = table;
		int i = objArray.Length;
		if (i == 0x40000000)
		{
			threshold = System.Int32.MaxValue;
			return;
		}
		else
		{
			HashEntry[] objArray1 = new HashEntry[a];
			Transfer(objArray1);
			table = objArray1;
			threshold = (int)(a * LoadFactor);
			return;
		}
	}
	
	private void Transfer(HashEntry[] a)
	{
		HashEntry[] ahashentry = table;
		int i = a.Length;
		for (int j = 0; j < ahashentry.Length; j++)
		{
			HashEntry hashEntry = ahashentry[j];
			
			if (hashEntry != null)
			{
				ahashentry[j] = null;

				do
				{
					HashEntry hashEntry1 = hashEntry.next;
					int k = IndexFor(hashEntry.hash, i);
					hashEntry.next = a[k];
					a[k] = hashEntry;
					hashEntry = hashEntry1;
				}
				while (hashEntry != null);
			}
		}
	}
	
	public object Remove(int _key)
	{
		keys.Remove(_key);
		HashEntry hashEntry = RemoveEntry(_key);
		return hashEntry != null ? hashEntry.value : null;
	}
	
	private HashEntry RemoveEntry(int a)
	{
		int i = ComputeHash(a);
		int j = IndexFor(i, table.Length);
		HashEntry hashEntry = table[j];
		HashEntry hashEntry1 = hashEntry;
		HashEntry hashEntry2;
		
		for (; hashEntry1 != null; hashEntry1 = hashEntry2)
		{
			hashEntry2 = hashEntry1.next;
			
			if (hashEntry1.key == a)
			{
				modCount++;
				count--;
				
				if (hashEntry == hashEntry1)
				{
					table[j] = hashEntry2;
				}
				else
				{
					hashEntry.next = hashEntry2;
				}

				return hashEntry1;
			}
			
			hashEntry = hashEntry1;
		}
		
		return hashEntry1;
	}
	
	public void Clear()
	{
		modCount++;
		HashEntry[] objArray = table;
		
		for (int i = 0; i < objArray.Length; i++)
		{
			objArray[i] = null;
		}

		count = 0;
		keys.Clear();
	}
	
	private void AddEntry(int a, int b, object c, int d)
	{
		HashEntry hashEntry = table[d];
		table[d] = new HashEntry(a, b, c, hashEntry);
		
		if (count++ >= threshold)
		{
			Resize(2 * table.Length);
		}
	}
	
	public HashSet<int> GetKeys()
	{
		return keys;
	}
	
	public static int HashOf(int _v)
	{
		return ComputeHash(_v);
	}
}
