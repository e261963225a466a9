using UnityEngine;

/// <summary>
/// The world's AI director: a smell an entity gives off draws the living entities around to it,
/// as a noise does; a player is told of horde events and of how well it hides.
/// </summary>
public class AIDirector
{
	public enum HordeEvent
	{
	}

	public enum StealthState
	{
	}

	public enum StealthReason
	{
	}

	/// <summary>
	/// How far a smell carries, how it ranks against noises and how many ticks it lasts.
	/// </summary>
	private static NoiseManager.Noise smell = new NoiseManager.Noise("smell", 1, 16, 200);

	private World world;

	public AIDirector(World _world)
	{
		world = _world;
	}

	public void EmitSmell(EntityBase _entity, Vector3 _pos, string _smellName)
	{
		foreach (EntityBase entity in new System.Collections.Generic.List<EntityBase>(world.Entities.Values))
		{
			if (entity != _entity && entity.DistanceSqrTo(_pos.x, _pos.y, _pos.z) <= smell.Range * smell.Range)
			{
				entity.OnNoiseNearby(_pos, smell);
			}
		}
	}
}
