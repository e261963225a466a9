/*
 * Chained hash map from int keys to objects, with a power-of-two bucket table that doubles once
 * the count passes three quarters of its size. A key is bit-mixed, masked to a bucket and searched
 * along that bucket's linked entries; new entries go at the chain's head. A separate HashSet
 * mirrors the keys for GetKeys.
 */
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
		// 12 is 16 * 0.75.
		threshold = 12;
		table = new HashEntry[16];
	}
	
	/// <summary>
	/// returns a uniqley distributed hash from the key by using binary xors.
	/// </summary>
	private static int ComputeHash(int _key)
	{
		// Folds high bits into the low ones, since IndexFor keeps only the low bits. The >>
		// operator on int keeps the sign, so negative keys spread too.
		_key ^= _key >> 20 ^ _key >> 12;
		return _key ^ _key >> 7 ^ _key >> 4;
	}
	
	/// <summary>
	/// returns the array index from the given hash and the map length.
	/// </summary>
	private static int IndexFor(int _hash, int _length)
	{
		// The - operator binds tighter than &, so this is _hash & (_length - 1), which needs a
		// power-of-two length: hash 37 with length 16 gives 37 & 15 = 5.
		return _hash & _length - 1;
	}
	
	public object Lookup(int _key)
	{
		int hash = ComputeHash(_key);

		// go straight to the zone of interest rather then looping.
		for (HashEntry hashEntry = table[IndexFor(hash, table.Length)]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == _key)
			{
				return hashEntry.value;
			}
		}
		
		return null;
	}

	public bool ContainsKey(int _key)
	{
		return GetEntry(_key) != null;
	}

	private HashEntry GetEntry(int _key)
	{
		int hash = ComputeHash(_key);
		
		for (HashEntry hashEntry = table[IndexFor(hash, table.Length)]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == _key)
			{
				return hashEntry;
			}
		}
		
		return null;
	}
	
	public void Put(int _key, object _value)
	{
		keys.Add(_key);
		int hash = ComputeHash(_key);
		int bucket = IndexFor(hash, table.Length);
		
		for (HashEntry hashEntry = table[bucket]; hashEntry != null; hashEntry = hashEntry.next)
		{
			if (hashEntry.key == _key)
			{
				// An existing key keeps its entry and count; only the value is replaced.
				hashEntry.value = _value;
				return;
			}
		}
		
		modCount++;
		AddEntry(hash, _key, _value, bucket);
	}
	
	private void Resize(int _newCapacity)
	{
		int oldCapacity = table.Length;
		// At 2^30 buckets the table stops growing, and the threshold is raised so no further
		// resize is tried.
		if (oldCapacity == 0x40000000)
		{
			threshold = System.Int32.MaxValue;
			return;
		}
		else
		{
			HashEntry[] newTable = new HashEntry[_newCapacity];
			Transfer(newTable);
			table = newTable;
			threshold = (int)(_newCapacity * LoadFactor);
			return;
		}
	}
	
	/// <summary>
	/// Entries keep their stored hash, so they are rebucketed without rehashing; chains come out
	/// reversed.
	/// </summary>
	private void Transfer(HashEntry[] _newTable)
	{
		HashEntry[] oldTable = table;
		int newCapacity = _newTable.Length;
		for (int j = 0; j < oldTable.Length; j++)
		{
			HashEntry hashEntry = oldTable[j];
			
			if (hashEntry != null)
			{
				oldTable[j] = null;

				do
				{
					HashEntry next = hashEntry.next;
					int bucket = IndexFor(hashEntry.hash, newCapacity);
					hashEntry.next = _newTable[bucket];
					_newTable[bucket] = hashEntry;
					hashEntry = next;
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
	
	private HashEntry RemoveEntry(int _key)
	{
		int hash = ComputeHash(_key);
		int bucket = IndexFor(hash, table.Length);
		HashEntry prev = table[bucket];
		HashEntry entry = prev;
		HashEntry next;
		
		for (; entry != null; entry = next)
		{
			next = entry.next;
			
			if (entry.key == _key)
			{
				modCount++;
				count--;
				
				if (prev == entry)
				{
					table[bucket] = next;
				}
				else
				{
					prev.next = next;
				}

				return entry;
			}
			
			prev = entry;
		}
		
		// Reaching the end leaves entry null, so a missing key returns null.
		return entry;
	}
	
	public void Clear()
	{
		modCount++;
		for (int i = 0; i < table.Length; i++)
		{
			table[i] = null;
		}

		count = 0;
		keys.Clear();
	}
	
	private void AddEntry(int _hash, int _key, object _value, int _bucket)
	{
		HashEntry first = table[_bucket];
		table[_bucket] = new HashEntry(_hash, _key, _value, first);
		
		// The test is postfix, so the entry that finds count already at the threshold triggers
		// growth. For example, the 13th entry into 16 buckets doubles the table to 32 with
		// threshold 24.
		if (count++ >= threshold)
		{
			Resize(2 * table.Length);
		}
	}
	
	public HashSet<int> GetKeys()
	{
		// Returns the live set, so later map changes show in it.
		return keys;
	}
	
	public static int HashOf(int _v)
	{
		return ComputeHash(_v);
	}
}
