/*
 * Walks a list of decorators as a ring: getFirstDecorator picks a random start, then getNext steps
 * forward with wraparound until it gets back to that start.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class DecorationRingList
{
    private ArrayList decorations;
    private int pos, posStart;

    public DecorationRingList()
    {
        decorations = new ArrayList();
    }

    public void addDecorator(PrefabModelDecorator deco)
    {
        decorations.Add(deco);
    }

    public void removeDecorator(PrefabModelDecorator deco)
    {
        decorations.Remove(deco);
    }

    public PrefabModelDecorator getFirstDecorator(System.Random rand)
    {
        if (decorations.Count == 0)
            return null;

        // Sets pos and posStart, which getNext relies on, so this call comes first.
        pos = rand.Next(0, decorations.Count);
        posStart = pos;
        return ((PrefabModelDecorator)decorations[pos]);
    }

    public bool getNext(out PrefabModelDecorator deco)
    {
        if (pos < (decorations.Count - 1))
            pos++;
        else
            pos = 0;

        // With three entries starting at 1, getNext yields 2, then 0, then returns false.
        if (pos != posStart)
        {
            deco = ((PrefabModelDecorator)decorations[pos]);
            return true;
        }

        deco = null;
        return false;
    }
}
