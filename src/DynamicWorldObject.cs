/*
 * Defines tick entries that sort by scheduled time and then by creation order, plus an abstract
 * base for world objects that decorate chunks and load, save and look up named items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Orders entries by ScheduledTime and breaks ties with Sequence, so entries due at the same time
/// keep the order they were created in.
/// </summary>
public class TickEntryComparer : IComparer {
    public int Compare(object _o1, object _o2) {
        TickEntry first = (TickEntry)_o1;
        TickEntry second = (TickEntry)_o2;
        if (first.ScheduledTime < second.ScheduledTime)
            return -1;
        if (first.ScheduledTime > second.ScheduledTime)
            return 1;
        if (first.Sequence < second.Sequence)
            return -1;
        return first.Sequence <= second.Sequence ? 0 : 1;
    }
}
public class TickEntry
{
    private static long nextSequence = 0L;

    public int X;
    public int Y;
    public int Z;
    public int Id;

    public ulong ScheduledTime;
    /// <summary>
    /// Each instance takes the next value of the static counter, so later entries get larger
    /// numbers.
    /// </summary>
    public long Sequence = nextSequence++;

    public TickEntry(int _x, int _y, int _z, int _id)
    {
        X = _x;
        Y = _y;
        Z = _z;
        Id = _id;
    }

    /// <summary>
    /// Equality ignores ScheduledTime and Sequence, so the same position and Id scheduled twice
    /// count as equal.
    /// </summary>
    public override bool Equals(object _obj)
    {
        if (_obj is TickEntry)
        {
            TickEntry other = (TickEntry)_obj;
            return X == other.X && Y == other.Y && Z == other.Z && Id == other.Id;
        }
        return false;
    }

    public override int GetHashCode()
    {
        // X=1, Z=2, Y=3, Id=4 gives (1048576+2048+3)*256+4 = 268960516; larger values wrap in
        // unchecked int arithmetic.
        return (X * 1024 * 1024 + Z * 1024 + Y) * 256 + Id;
    }

    /// <summary>
    /// Returns this so scheduling can be chained onto construction.
    /// </summary>
    public TickEntry SetTime(ulong _t)
    {
        ScheduledTime = _t;
        return this;
    }
}
public abstract class DynamicWorldObject<T> : IDecorator
{
    public abstract void DecorateChunk(World _world, Chunk _chunk, ArrayWithOffset<byte> _decoPossible, System.Random _random);
    public abstract bool Load(World _world, String _path, String _levelName);
    public abstract bool Save(World _world);
    public abstract T Get(String _name);
    public abstract void CreateBoundingBoxes();
}
