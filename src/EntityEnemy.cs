/*
 * Enemy base that stops all free movement in the editor, or while bDebugStopEnemiesMoving is set.
 */
using UnityEngine;

public abstract class EntityEnemy : LivingEntity
{
	protected EntityEnemy()
	{
	}

	protected override void moveFree(float _mStrafe, float _mForward, float _factor)
	{
		if (GameWorld.IsEditor() || gameManager.bDebugStopEnemiesMoving)
		{
			return;
		}

        base.moveFree(_mStrafe, _mForward, _factor);
	}
}
