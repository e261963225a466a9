using UnityEngine;

/// <summary>
/// An entity that lives: it has health, walks by its move input under gravity, holds an
/// inventory, is drawn by its gameObjectEntity and dies. The model is the first child of
/// Graphics/Model. On the server its AI tasks steer it along the paths its navigator follows.
/// </summary>
public class LivingEntity : EntityBase
{
	public float moveForward;

	public float moveStrafing;

	public bool Jumping;

	public bool Crouching;

	public int Health;

	protected int maxHealth = 100;

	public int maxDeathTime = 60;

	protected int deathTime;

	protected float jumpMotionYValue = 0.42f;

	protected bool bShowRedFlashWhenHit = true;

	protected int attackingTime;

	public IGameObjectEntity gameObjectEntity;

	/// <summary>
	/// The steps left to glide to the position the server sent.
	/// </summary>
	public int networkIncrements;

	/// <summary>
	/// Set when the health changed, until the entity tracker sent it.
	/// </summary>
	public bool bPlayerStatsChanged;

	public Inventory inventory;

	protected Transform modelTransform;

	protected Ragdoll ragdoll;

	public NoiseManager.Noise noisySpot;

	public Vector3 noisySpotPos;

	private LivingEntity entityTarget;

	private EntitySenses senses;

	protected EntityAITasks tasks;

	private PathNavigator navigator;

	private MoveHelper moveHelper;

	private JumpHelper jumpHelper;

	/// <summary>
	/// Ticks left in which the entity, just hit, does not walk on.
	/// </summary>
	public int hasBeenAttackedTime;

	private float aiMoveSpeed;

	/// <summary>
	/// Set while the entity is in a block one climbs; it does not fight then.
	/// </summary>
	public bool Climbing;

	/// <summary>
	/// Set while it bashes blocks or doors.
	/// </summary>
	public bool IsBreakingBlocks;

	/// <summary>
	/// The arm swings to attack or to use what it holds.
	/// </summary>
	public bool RightArmAnimationAttack;

	public bool RightArmAnimationUse;

	/// <summary>
	/// The kick of the last shot, taken off its aim.
	/// </summary>
	public float recoilX;

	public float recoilY;

	public float recoilZ;

	/// <summary>
	/// Set: it walks by the paths of its navigator.
	/// </summary>
	public bool navigatesByPath = true;

	/// <summary>
	/// Its paths lead through shut doors, which it breaks.
	/// </summary>
	public bool CodeBreakDoors
	{
		get { return navigator.GetCanBreakDoors(); }
	}

	private bool markedForUnload;

	protected override void Awake()
	{
		base.Awake();
		StepHeight = 0.5f;
		inventory = new Inventory(this, 9);
		modelTransform = transform.Find("Graphics/Model");
		ragdoll = GetComponentInChildren<Ragdoll>();
		senses = new EntitySenses(this);
		navigator = new PathNavigator(this, GameWorld, 32f);
		moveHelper = new MoveHelper(this);
		jumpHelper = new JumpHelper(this);
		tasks = new EntityAITasks(this);
		createGameObjectEntity();
	}

	protected virtual void createGameObjectEntity()
	{
		gameObjectEntity = gameObject.AddComponent<GameObjectBipedAnimation>();
	}

	/// <summary>
	/// The class's Speed is how fast the entity walks.
	/// </summary>
	public override void CopyPropertiesFromEntityClass()
	{
		base.CopyPropertiesFromEntityClass();
		Speed = EntityClass.list[EntityClassId].Properties.GetFloat(EntityClass.PropSpeed);
	}

	/// <summary>
	/// The eyes are near the top of its box.
	/// </summary>
	public override float getEyeHeight()
	{
		return height * 0.9f;
	}

	public virtual int GetMaxHealth()
	{
		return maxHealth;
	}

	public override string GetModelName()
	{
		return modelTransform.GetChild(0).name;
	}

	/// <summary>
	/// What it holds goes into its right hand.
	/// </summary>
	public virtual void SetHoldingItemTransform(Transform _transform)
	{
		gameObjectEntity.SetInRightHand(_transform);
	}

	public LivingEntity getEntityTarget()
	{
		return entityTarget;
	}

	public EntitySenses getEntitySenses()
	{
		return senses;
	}

	public void setAITarget(LivingEntity _target, int _ticks)
	{
		entityTarget = _target;
	}

	public PathNavigator getNavigator()
	{
		return navigator;
	}

	public MoveHelper GetMoveHelper()
	{
		return moveHelper;
	}

	public JumpHelper GetJumpHelper()
	{
		return jumpHelper;
	}

	public System.Random GetRandom()
	{
		return rand;
	}

	/// <summary>
	/// Where it heard the last noise, while the noise lasts; else zero.
	/// </summary>
	public Vector3 GetNoisySpot()
	{
		return noisySpot.ValidTicks > 0 ? noisySpotPos : Vector3.zero;
	}

	public virtual float GetApproachSpeed()
	{
		return Speed;
	}

	public virtual float GetWanderSpeed()
	{
		return Speed;
	}

	public void setMoveForward(float _f)
	{
		moveForward = _f;
	}

	/// <summary>
	/// The AI walks it forward at that speed.
	/// </summary>
	public void SetAIMoveSpeed(float _speed)
	{
		aiMoveSpeed = _speed;
		setMoveForward(_speed > 0f ? 1f : 0f);
	}

	public bool CanEntityJump()
	{
		return OnGround || InWater;
	}

	/// <summary>
	/// A living entity has no home to keep to.
	/// </summary>
	public bool HasHome()
	{
		return false;
	}

	public Vector3i GetHomePosition()
	{
		return Vector3i.zero;
	}

	public float GetMaximumHomeDistance()
	{
		return -1f;
	}

	public bool IsWithinHomeDistance(int _x, int _y, int _z)
	{
		return !HasHome();
	}

	/// <summary>
	/// How much it likes to walk to the block: all alike here.
	/// </summary>
	public virtual float getBlockPathWeight(int _x, int _y, int _z)
	{
		return 0f;
	}

	public void SetLookPosition(Vector3 _pos)
	{
		gameObjectEntity.SetLookPosition(_pos);
	}

	/// <summary>
	/// The yaw from this entity to the point.
	/// </summary>
	public float YawForTarget(Vector3 _pos)
	{
		return Mathf.Atan2(_pos.x - PosX, _pos.z - PosZ) * Mathf.Rad2Deg;
	}

	public float YawForTarget(EntityBase _target)
	{
		return YawForTarget(_target.GetPosition());
	}

	/// <summary>
	/// Turns the part _part of the way to the yaw, or all of it.
	/// </summary>
	public void SeekYaw(float _yaw, float _part, bool _bAll)
	{
		RotationYaw += Mathf.DeltaAngle(RotationYaw, _yaw) * (_bAll ? 1f : _part);
	}

	/// <summary>
	/// Turns its yaw and pitch toward the point, by at most the limits a tick.
	/// </summary>
	public void LookAtPoint(float _x, float _y, float _z, float _yawLimit, float _pitchLimit)
	{
		Vector3 head = getHeadPosition();
		float horizontal = Mathf.Sqrt((_x - head.x) * (_x - head.x) + (_z - head.z) * (_z - head.z));
		RotationYaw += Mathf.Clamp(Mathf.DeltaAngle(RotationYaw, YawForTarget(new Vector3(_x, _y, _z))), -_yawLimit, _yawLimit);
		float pitch = -Mathf.Atan2(_y - head.y, horizontal) * Mathf.Rad2Deg;
		RotationPitch += Mathf.Clamp(Mathf.DeltaAngle(RotationPitch, pitch), -_pitchLimit, _pitchLimit);
	}

	public void FaceEntity(EntityBase _target, float _yawLimit, float _pitchLimit)
	{
		Vector3 head = _target.getHeadPosition();
		LookAtPoint(head.x, head.y, head.z, _yawLimit, _pitchLimit);
	}

	/// <summary>
	/// Whether it finds a way to the block.
	/// </summary>
	public bool CanMove(int _x, int _y, int _z)
	{
		return navigator.CreatePathTo(_x, _y, _z) != null;
	}

	/// <summary>
	/// Ticks between two swings of what it holds.
	/// </summary>
	public int GetAttackTimeoutTicks()
	{
		return Mathf.Max(Mathf.CeilToInt(inventory.holdingItem.AttackAction.Delay / Time.deltaTime), 1);
	}

	/// <summary>
	/// The target, when a swing now would hit it: in reach of what it holds and in front.
	/// </summary>
	public LivingEntity GetTargetIfAttackedNow()
	{
		LivingEntity target = getEntityTarget();
		if (target == null || !target.IsAlive() || DistanceTo(target) > inventory.holdingItem.AttackAction.Range + 0.5f)
		{
			return null;
		}
		return Mathf.Abs(Mathf.DeltaAngle(RotationYaw, YawForTarget(target))) < 60f ? target : null;
	}

	/// <summary>
	/// Attack(false) starts a swing of what it holds, when the last one is over, and Attack(true)
	/// releases it; what it holds does its action on each; an item with no attack action swings not.
	/// </summary>
	public bool Attack(bool _bReleased)
	{
		if (inventory.holdingItem.AttackAction == null)
		{
			return false;
		}
		if (!_bReleased)
		{
			if (attackingTime > 0)
			{
				return false;
			}
			attackingTime = GetAttackTimeoutTicks();
			gameObjectEntity.StartAnimationAttack();
		}
		inventory.holdingItem.AttackAction.ExecuteAction(inventory.holdingItemData.attackActionData, _bReleased);
		return true;
	}

	/// <summary>
	/// Seen when no block stands on the line from this entity's head to the other's.
	/// </summary>
	public bool CanEntityBeSeen(EntityBase _other)
	{
		Vector3 head = getHeadPosition();
		Vector3 dir = _other.getHeadPosition() - head;
		return !Voxel.Raycast(GameWorld, head, dir.normalized, dir.magnitude, false, false);
	}

	/// <summary>
	/// Each tick: the entity's own update while it lives (on a server with its AI tasks, but for a
	/// player, whom the keys or its client move), the death update once it is dead.
	/// </summary>
	public override void OnUpdateEntity()
	{
		base.OnUpdateEntity();
		if (!IsDead && Health <= 0)
		{
			SetDead();
		}
		if (IsDead)
		{
			if (deathTime == 0)
			{
				OnEntityDeath();
			}
			OnDeathUpdate();
		}
		else
		{
			senses.ClearSensedEntities();
			if (!IsClientOnly && !(this is EntityPlayer))
			{
				updateAITasks();
			}
			OnUpdateLive();
		}
	}

	/// <summary>
	/// The tasks run, a path the path finder found is taken, and the navigator, move and jump
	/// helpers set the move input.
	/// </summary>
	protected void updateAITasks()
	{
		if (noisySpot.ValidTicks > 0)
		{
			noisySpot.ValidTicks--;
		}
		if (hasBeenAttackedTime > 0)
		{
			hasBeenAttackedTime--;
		}
		tasks.OnUpdateTasks();
		PathFinderThread.PathDescr descr = PathFinderThread.Instance.GetPath(EntityId);
		if (descr.path != null)
		{
			navigator.SetPath(descr.path, descr.speed);
		}
		navigator.OnUpdateNavigation();
		moveHelper.UpdateMoveHelper();
		jumpHelper.ApplyJump();
	}

	/// <summary>
	/// Walks by moveForward and moveStrafing at a tenth of GetSpeed a tick on the ground, jumps,
	/// then moves under gravity and friction.
	/// </summary>
	public virtual void OnUpdateLive()
	{
		if (attackingTime > 0)
		{
			attackingTime--;
		}
		if (Jumping && (OnGround || InWater))
		{
			MotionY = jumpMotionYValue;
			gameObjectEntity.StartAnimationJumping();
		}
		moveFree(moveStrafing, moveForward, OnGround || IsFlying ? GetSpeed() * 0.1f : 0.02f);
		moveEntity(MotionX, MotionY, MotionZ);
		// In a block one climbs, such as a ladder, it goes up against a wall and sinks slowly.
		Climbing = Block.Blocks[GameWorld.GetBlock(GetBlockPosition()).Type].IsElevator();
		if (Climbing)
		{
			FallDistance = 0f;
			MotionY = CollidedHorizontally ? 0.2f : Mathf.Max(MotionY, -0.15f);
		}
		float friction = OnGround ? 0.546f : 0.91f;
		MotionX *= friction;
		MotionZ *= friction;
		if (IsFlying)
		{
			MotionY *= 0.6f;
		}
		else
		{
			MotionY = (MotionY - 0.08f) * 0.98f;
		}
	}

	/// <summary>
	/// The speed the AI walks it at, or else the class's.
	/// </summary>
	protected virtual float GetSpeed()
	{
		return aiMoveSpeed > 0f ? aiMoveSpeed : Speed;
	}

	/// <summary>
	/// A fall deeper than three blocks hurts: a point of health for each block beyond.
	/// </summary>
	protected override void fall(float _distance)
	{
		int damage = Mathf.CeilToInt(_distance - 3f);
		if (damage > 0)
		{
			DamageEntity(DamageSource.Fall, damage, false);
		}
	}

	/// <summary>
	/// Takes the damage from the health; true when it was taken. Damage that is not only local is
	/// the server's: a client sends it there, and the server sends what it took to the entity's
	/// trackers and its own client.
	/// </summary>
	public override bool DamageEntity(DamageSource _damageSource, int _strength, bool _bOnlyLocal)
	{
		if (!_bOnlyLocal && GameWorld.IsRemote())
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToServer(new NetPackage_DamageEntity(EntityId, _damageSource, _strength));
			return false;
		}
		base.DamageEntity(_damageSource, _strength, _bOnlyLocal);
		if (IsDead || IsInvulnerable || Health <= 0)
		{
			return false;
		}
		Health = Mathf.Max(Health - _strength, 0);
		bPlayerStatsChanged = true;
		hasBeenAttackedTime = 10;
		if (!_bOnlyLocal && GameWorld.entityTracker != null)
		{
			GameWorld.entityTracker.SendToTrackersAndSelf(EntityId, EntityBase.NoEntityId, new NetPackage_DamageEntity(EntityId, _damageSource, _strength));
		}
		return true;
	}

	/// <summary>
	/// The entity takes damage of all its health from the response's source.
	/// </summary>
	public void Kill(DamageResponse _dmResponse)
	{
		DamageEntity(_dmResponse.Source, Health, false);
	}

	public virtual void OnEntityDeath()
	{
		gameObjectEntity.StartDeathAnimation();
	}

	/// <summary>
	/// Counts the ticks since death; once maxDeathTime have passed the entity is unloaded.
	/// </summary>
	public virtual void OnDeathUpdate()
	{
		if (++deathTime >= maxDeathTime)
		{
			MarkToUnload();
		}
	}

	public float GetDeathTime()
	{
		return deathTime;
	}

	public override void SetAlive()
	{
		base.SetAlive();
		Health = GetMaxHealth();
		bPlayerStatsChanged = true;
		deathTime = 0;
		gameObjectEntity.SetAlive();
	}

	public override void MarkToUnload()
	{
		markedForUnload = true;
	}

	public override bool IsMarkedForUnload()
	{
		return markedForUnload;
	}

	public virtual void ChangeSkinIndex(int _idx)
	{
	}

	public bool bAimingGun;

	public bool AimingGun
	{
		get { return bAimingGun; }
		set
		{
			if (bAimingGun != value && (!value || isAimingGunPossible()))
			{
				bAimingGun = value;
				updateCameraPosition();
			}
		}
	}

	public virtual void OnFired()
	{
	}

	public virtual void OnReloadStart()
	{
	}

	public virtual void OnReloadEnd()
	{
	}

	protected virtual bool isAimingGunPossible()
	{
		return false;
	}

	protected virtual void updateCameraPosition()
	{
	}

	public virtual int GetMaxSkinIndex()
	{
		return 0;
	}

	protected virtual bool hasRagdoll()
	{
		return false;
	}

	protected virtual bool isRagdollActive()
	{
		return false;
	}

	/// <summary>
	/// Where the entity looks, from its yaw and pitch.
	/// </summary>
	public virtual Vector3 GetLook(float _t)
	{
		return Quaternion.Euler(RotationPitch, RotationYaw, 0f) * Vector3.forward;
	}

	public virtual Vector3 GetCameraLook(float _t)
	{
		return GetLook(_t);
	}

	public virtual Ray GetLookRay()
	{
		return new Ray(getHeadPosition(), GetLook(1f));
	}

	/// <summary>
	/// Swaps the whole model to the layer, such as the one drawn over the world in first person.
	/// </summary>
	public void SetModelLayer(int _layer)
	{
		GamePaths.SetLayerRecursively(modelTransform.gameObject, _layer);
	}
}
