/*
 * Abstract base for animal entities that adds nothing to LivingEntity.
 */
using UnityEngine;

public abstract class EntityAnimal : LivingEntity
{
	protected EntityAnimal()
	{
	}
}
