/*
 * Shared behaviour for humanoid enemies: each running frame it drives head, arm and walk animation
 * on the attached game object, and it reacts to nearby noises only while it has no target. A noise
 * is stored after a random delay of up to one second through a coroutine. A stored noise is
 * replaced unless the new one's Prio is greater and the current one still has valid ticks left.
 * Spawning picks a random point near a random player, or the origin if none is found.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// base class for humanoid mobs.
/// </summary>
public abstract class EntityHumanoid : EntityEnemy
{
	protected float rightArmsAngle = 0;
	protected float leftArmsAngle = 0;

	protected int lastTimeZombieSoundPlayed = 0;

	protected override void Awake()
	{
		base.Awake();
		gameObjectEntity.SetAudioManager(gameManager.audioManager);
	}
	
	protected override void Update()
	{
		base.Update();

		// Animation is skipped while the game is not running, but the base update above still
		// runs.
		if(gameManager.gameState != EnumGameState.Running)
			return;

		// Set Head and Arm pos
		gameObjectEntity.SetHeadAngles(RotationPitch, rotationRoll);

		gameObjectEntity.SetWalkingSpeed(0.28f);

		// With a holdable item the right arm angle follows the pitch, offset by 90.
		if(inventory.holdingItem.CanHold())
			gameObjectEntity.SetArmsAngles(RotationPitch + 90, leftArmsAngle);
		else
			gameObjectEntity.SetArmsAngles(rightArmsAngle, leftArmsAngle);
	}


	public override Vector3 GetSpawnPosition()
	{
		int spawnX, spawnY, spawnZ;
		if (GameWorld.FindRandomSpawnPointNearRandomPlayer(6, out spawnX, out spawnY, out spawnZ))
			return new Vector3(spawnX, spawnY, spawnZ);
		
		return Vector3.zero;

	}

	public override void SetHoldingItemTransform(Transform _transform)
	{
		gameObjectEntity.SetInRightHand(_transform);

	}
	
	public override void visiblityCheck(float _distanceSqr, bool _masterIsZooming)
	{
		bool bVisible = _distanceSqr < (_masterIsZooming ? 14400 : 8100); //120 : 90 m
		gameObjectEntity.SetVisible(bVisible);

		//disable serverbodycollider on local view has no influence on server performance 
		if (Network.isServer && isDetailedHeadBodyColliders())
				nativeCollider.enabled = !bVisible;
	}

	
	protected virtual bool isDamagedByLight()
	{
		return true;
	}
	
	public void SetNoisySpot(Vector3 _position, NoiseManager.Noise _noise)
	{
		if( noisySpot.Prio < _noise.Prio && noisySpot.ValidTicks > 0)
			return;

		noisySpotPos = _position;
		noisySpot   = _noise;
	}
	
	public override void OnNoiseNearby(Vector3 _position, NoiseManager.Noise _noise)
	{
		if( getEntityTarget() == null)
			StartCoroutine(delayedSetNoisySpot(_position, _noise));
	}

	protected IEnumerator delayedSetNoisySpot(Vector3 _position, NoiseManager.Noise _noise)
	{
		yield return new WaitForSeconds(Random.value);// random reaction speed
		SetNoisySpot(_position, _noise);
	}
}
