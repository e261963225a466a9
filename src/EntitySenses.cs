/*
 * Caches line-of-sight results for one sensing entity. The first CanSee call for a target asks
 * CanEntityBeSeen and files the answer as seen or unseen. Later calls reuse that answer until
 * ClearSensedEntities empties both lists.
 */
using System.Collections.Generic;

public class EntitySenses
{
	private LivingEntity entity;
	private List<EntityBase> seenEntities;
	private List<EntityBase> unseenEntities;

	public EntitySenses(LivingEntity _entity)
	{
		seenEntities = new List<EntityBase>();
		unseenEntities = new List<EntityBase>();
		entity = _entity;
	}

	public void ClearSensedEntities()
	{
		seenEntities.Clear();
		unseenEntities.Clear();
	}

	public bool CanSee(EntityBase _entity)
	{
		if (seenEntities.Contains(_entity))
		{
			return true;
		}
		if (unseenEntities.Contains(_entity))
		{
			return false;
		}

		bool canSee = entity.CanEntityBeSeen(_entity);
		if (canSee)
		{
			seenEntities.Add(_entity);
		}
		else
		{
			unseenEntities.Add(_entity);
		}
		return canSee;
	}
}
