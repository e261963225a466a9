/*
 * Pairs two short X and Z values and prints them as a bracketed label.
 */
using UnityEngine;

public struct Coordinate {
    public short X;
    public short Z;

    public Coordinate(short _X, short _Z)
    {
        X = _X;
        Z = _Z;
    }

    public override string ToString()
    {
        return string.Format("[Coordinate {0},{1}]", X, Z);
    }
}
