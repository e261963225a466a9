using System;

/// <summary>
/// A link in a chained hash bucket: next points to the following entry with the same bucket.
/// </summary>
internal class HashEntry
{
    public int hash;

    public object value;

    public HashEntry next;

    public int index;

    public HashEntry(int _i1, int _i2, object _obj, HashEntry _entry)
    {
        value = _obj;
        next = _entry;
        hash = _i2;
        index = _i1;
    }

    public int GetHash()
    {
        return hash;
    }

    public object GetValue()
    {
        return value;
    }

    /// <summary>
    /// Two entries are equal when their hash matches and their values are the same reference or
    /// Equals says so. index and next are ignored.
    /// </summary>
    public bool equals(object _obj)
    {
        if (!(_obj is HashEntry))
        {
            return false;
        }
        HashEntry _o = (HashEntry)_obj;
        int _i1 = GetHash();
        int _i2 = (_o).GetHash();
        if (_i1 == _i2)
        {

            object _obj1 = GetValue();
            object _obj2 = (_o).GetValue();
            // A null value equals only another null value.
            if (_obj1 == _obj2 || (_obj1 != null && (_obj1).Equals(_obj2)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Passes the raw hash through IntObjectMap.HashOf, so this can differ from the hash field.
    /// </summary>
    public int hashCode()
    {
        return IntObjectMap.HashOf(hash);
    }

    public string toString()
    {
        return string.Concat(new object[]
        {
            string.Empty,
            GetHash(),
            "=",
            GetValue()
        });
    }
}
