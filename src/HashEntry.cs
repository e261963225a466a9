using System;

/// <summary>
/// A link in a chained hash bucket: next points to the following entry with the same bucket.
/// </summary>
internal class HashEntry
{
    public int key;

    public object value;

    public HashEntry next;

    public int hash;

    public HashEntry(int _i1, int _i2, object _obj, HashEntry _entry)
    {
        value = _obj;
        next = _entry;
        key = _i2;
        hash = _i1;
    }

    public int GetKey()
    {
        return key;
    }

    public object GetValue()
    {
        return value;
    }

    /// <summary>
    /// Two entries are equal when their key matches and their values are the same reference or
    /// Equals says so. hash and next are ignored.
    /// </summary>
    public bool equals(object _obj)
    {
        if (!(_obj is HashEntry))
        {
            return false;
        }
        HashEntry _o = (HashEntry)_obj;
        int _i1 = GetKey();
        int _i2 = (_o).GetKey();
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
    /// Passes the raw key through IntObjectMap.HashOf, so this can differ from the key field.
    /// </summary>
    public int hashCode()
    {
        return IntObjectMap.HashOf(key);
    }

    public string toString()
    {
        return string.Concat(new object[]
        {
            string.Empty,
            GetKey(),
            "=",
            GetValue()
        });
    }
}
