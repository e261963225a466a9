/*
 * A humanoid entity type that adds nothing to EntityHumanoid.
 */
using UnityEngine;

public class EntityEvilGunner : EntityHumanoid
{
	public EntityEvilGunner()
	{
	}
}
