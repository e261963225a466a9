using System;
using UnityEngine;

/// <summary>
/// Picks a wander target from 10 random tries, keeping the one with the highest block path weight.
/// </summary>
public class RandomPositionFinder
{
	private static Vector3 staticVector = Vector3.zero;
	public static Vector3 FindRandomPosition(LivingEntity _entity, int _xzRange, int _yRange)
	{
		return findRandomTargetBlock(_entity, _xzRange, _yRange, Vector3.zero);
	}

	public static Vector3 FindRandomPositionAway(LivingEntity _entity, int _xzRange, int _yRange, Vector3 _vec)
	{
		// The offset goes from _vec to the entity, and only tries with a positive dot product
		// against it are kept.
		staticVector = _entity.GetPosition() - _vec;
		return findRandomTargetBlock(_entity, _xzRange, _yRange, staticVector);
	}

	public static Vector3 FindRandomPositionTowards(LivingEntity _entity, int _xzRange, int _yRange, Vector3 _vec)
	{
		staticVector = _vec - _entity.GetPosition();
		return findRandomTargetBlock(_entity, _xzRange, _yRange, staticVector);
	}

	private static Vector3 findRandomTargetBlock(LivingEntity _entity, int _xzRange, int _yRange, Vector3 _dir)
	{
		System.Random random = _entity.GetRandom();
		bool vectorNotInvalid = false;
		int bestX = 0;
		int bestY = 0;
		int bestZ = 0;
		float pathWeight = -99999.0F;
		bool isHome;
		
		if(_entity.HasHome())
		{
			double homeDistance = _entity.GetHomePosition().GetDistanceSquared(
				MathUtil.FloorToInt(_entity.PosX),
				MathUtil.FloorToInt(_entity.PosY),
				MathUtil.FloorToInt(_entity.PosZ)) + 4.0D;
			double maxHomeDistance = _entity.GetMaximumHomeDistance() + _xzRange;
			isHome = homeDistance < maxHomeDistance * maxHomeDistance;
		}
		else
		{
			isHome = false;
		}

		//get 10 Block randomly from the entitiy
		for (int i = 0; i < 10; ++i)
		{
			// Each offset falls in [-d, d-1]; for _xzRange = 10, x and z range from -10 to 9. A value
			// of 0 makes Random.Next throw.
			int x = random.Next(2 * _xzRange) - _xzRange;
			// The vertical spread is taken from _yRange, not from _xzRange.
			int y = random.Next(2 * _yRange) - _yRange;
			int z = random.Next(2 * _xzRange) - _xzRange;

			// Tries that point against the wanted direction are skipped, so fewer than 10 may be
			// weighed.
			if (_dir != Vector3.zero && (double)x * _dir.x + (double)z * _dir.z < 0.0D)
			{
				continue;
			}

			x += MathUtil.FloorToInt(_entity.PosX);
			y += MathUtil.FloorToInt(_entity.PosY);
			z += MathUtil.FloorToInt(_entity.PosZ);

			// Home limits are enforced only if the entity is already close to home.
			if (isHome && !_entity.IsWithinHomeDistance(x, y, z))
			{
				continue;
			}

			float weight = _entity.getBlockPathWeight(x, y, z);

			//take the position with the highest pathWeight
			if (weight > pathWeight)
			{
				pathWeight = weight;
				bestX = x;
				bestY = y;
				bestZ = z;
				vectorNotInvalid = true;
			}
		}

		if (vectorNotInvalid)
		{
			return new Vector3(bestX, bestY, bestZ);
		}
		
		// Vector3.zero means "nothing found", so callers cannot tell this from a real point at the
		// origin.
		return Vector3.zero;
	}
}
