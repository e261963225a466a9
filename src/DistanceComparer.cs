/*
 * Orders entities by squared distance from one fixed reference entity, nearest first, so sorting a
 * list with it puts the closest entity at the front.
 */
using UnityEngine;
using System.Collections.Generic;

public class DistanceComparer : IComparer<Entity>
{
    private Entity theEntity;

    public DistanceComparer(EAISetNearestEntityAsTarget _eai, Entity _entity)
    {
        this.theEntity = _entity;
    }

    private int Sort(Entity _entity, Entity _otherEntity)
    {
        // Squared distances give the same order as true distances without taking a square root.
        float disToP1 = this.theEntity.GetDistanceSq(_entity);
        float disToP2 = this.theEntity.GetDistanceSq(_otherEntity);
        if (disToP1 < disToP2) return -1;
        return disToP1 <= disToP2 ? 0 : 1;
    }

    public int Compare(Entity _obj1, Entity _obj2)
    {
        return Sort(_obj1, _obj2);
    }
}
