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

    public HashEntry(int _hash, int _key, object _value, HashEntry _next)
    {
        value = _value;
        next = _next;
        key = _key;
        hash = _hash;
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
        HashEntry other = (HashEntry)_obj;
        int thisKey = GetKey();
        int otherKey = other.GetKey();
        if (thisKey == otherKey)
        {

            object thisValue = GetValue();
            object otherValue = other.GetValue();
            // A null value equals only another null value.
            if (thisValue == otherValue || (thisValue != null && thisValue.Equals(otherValue)))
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
