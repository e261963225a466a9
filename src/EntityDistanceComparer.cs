/*
 * Orders entities by squared distance from one reference entity, nearest first, so a list sort
 * puts the closest one at index 0.
 */
using System.Collections.Generic;

public class EntityDistanceComparer : System.Collections.Generic.IComparer<EntityBase>
{
	private EntityBase theEntity;
	
	private EAISetNearestEntityAsTarget targetEntityRef;
		
	public EntityDistanceComparer(EAISetNearestEntityAsTarget _eai, EntityBase _entity)
	{
		this.targetEntityRef = _eai;
		this.theEntity = _entity;
	}

	public int CompareDistance(EntityBase _entity, EntityBase _otherEntity)
	{
		double distance = this.theEntity.DistanceSqrTo(_entity);
		double otherDistance = this.theEntity.DistanceSqrTo(_otherEntity);
		if (distance < otherDistance)
		{
			return -1;
		}
		// Equal distances give 0; squared values keep the same order as true distances.
		return distance <= otherDistance ? 0 : 1;
	}

	public int Compare(EntityBase _obj1, EntityBase _obj2)
	{
		return CompareDistance(_obj1, _obj2);
	}
}
