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
	private fo[] table;
	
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
		table = new fo[16];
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
		for (fo hashEntry = table[IndexFor(i, table.Length)]; hashEntry != null; hashEntry = hashEntry.dbq)
		{
			if (hashEntry.C03AA == _p)
			{
				return hashEntry.dbp;
			}
		}
		
		return null;
	}

	public bool ContainsKey(int _item)
	{
		return GetEntry(_item) != null;
	}

	private fo GetEntry(int a)
	{
		int i = ComputeHash(a);
		
		for (fo hashEntry = table[IndexFor(i, table.Length)]; hashEntry != null; hashEntry = hashEntry.dbq)
		{
			if (hashEntry.C03AA == a)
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
		
		for (fo hashEntry = table[j]; hashEntry != null; hashEntry = hashEntry.dbq)
		{
			if (hashEntry.C03AA == _key)
			{
				hashEntry.dbp = _value;
				return;
			}
		}
		
		modCount++;
		AddEntry(i, _key, _value, j);
	}
	
	private void Resize(int a)
	{
		fo[] objArray = table;
		int i = objArray.Length;
		if (i == 0x40000000)
		{
			threshold = System.Int32.MaxValue;
			return;
		}
		else
		{
			fo[] objArray1 = new fo[a];
			Transfer(objArray1);
			table = objArray1;
			threshold = (int)(a * LoadFactor);
			return;
		}
	}
	
	private void Transfer(fo[] a)
	{
		fo[] ahashentry = table;
		int i = a.Length;
		for (int j = 0; j < ahashentry.Length; j++)
		{
			fo hashEntry = ahashentry[j];
			
			if (hashEntry != null)
			{
				ahashentry[j] = null;

				do
				{
					fo hashEntry1 = hashEntry.dbq;
					int k = IndexFor(hashEntry.dbr, i);
					hashEntry.dbq = a[k];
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
		fo hashEntry = RemoveEntry(_key);
		return hashEntry != null ? hashEntry.dbp : null;
	}
	
	private fo RemoveEntry(int a)
	{
		int i = ComputeHash(a);
		int j = IndexFor(i, table.Length);
		fo hashEntry = table[j];
		fo hashEntry1 = hashEntry;
		fo hashEntry2;
		
		for (; hashEntry1 != null; hashEntry1 = hashEntry2)
		{
			hashEntry2 = hashEntry1.dbq;
			
			if (hashEntry1.C03AA == a)
			{
				modCount++;
				count--;
				
				if (hashEntry == hashEntry1)
				{
					table[j] = hashEntry2;
				}
				else
				{
					hashEntry.dbq = hashEntry2;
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
		fo[] objArray = table;
		
		for (int i = 0; i < objArray.Length; i++)
		{
			objArray[i] = null;
		}

		count = 0;
		keys.Clear();
	}
	
	private void AddEntry(int a, int b, object c, int d)
	{
		fo hashEntry = table[d];
		table[d] = new fo(a, b, c, hashEntry);
		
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
