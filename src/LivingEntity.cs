using UnityEngine;

/// <summary>
/// An entity that lives: it has health, walks by its move input under gravity, holds an
/// inventory, is drawn by its gameObjectEntity and dies. The model is the first child of
/// Graphics/Model.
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

	public Inventory inventory = new Inventory(8);

	protected Transform modelTransform;

	protected Ragdoll ragdoll;

	public NoiseManager.Noise noisySpot;

	public Vector3 noisySpotPos;

	private LivingEntity entityTarget;

	private EntitySenses senses;

	private bool markedForUnload;

	protected override void Awake()
	{
		base.Awake();
		StepHeight = 0.5f;
		modelTransform = transform.Find("Graphics/Model");
		ragdoll = GetComponentInChildren<Ragdoll>();
		senses = new EntitySenses(this);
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

	public virtual int GetMaxHealth()
	{
		return maxHealth;
	}

	public override string GetModelName()
	{
		return modelTransform.GetChild(0).name;
	}

	public virtual void SetHoldingItemTransform(Transform _transform)
	{
	}

	public LivingEntity getEntityTarget()
	{
		return entityTarget;
	}

	public EntitySenses getEntitySenses()
	{
		return senses;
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
	/// Each tick: the entity's own update while it lives, the death update once it is dead.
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
			OnUpdateLive();
		}
	}

	/// <summary>
	/// Walks by moveForward and moveStrafing at GetSpeed on the ground, jumps, then moves under
	/// gravity and friction.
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
		moveFree(moveStrafing, moveForward, OnGround || IsFlying ? GetSpeed() : 0.02f);
		moveEntity(MotionX, MotionY, MotionZ);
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

	protected virtual float GetSpeed()
	{
		return Speed;
	}

	/// <summary>
	/// A fall deeper than three blocks hurts: a point of health for each block beyond.
	/// </summary>
	protected override void fall(float _distance)
	{
		int damage = Mathf.CeilToInt(_distance - 3f);
		if (damage > 0)
		{
			DamageEntity(DamageSource.aqz, damage, false);
		}
	}

	/// <summary>
	/// Takes the damage from the health; true when it was taken.
	/// </summary>
	public override bool DamageEntity(DamageSource _damageSource, int _strength, bool _bOnlyLocal)
	{
		base.DamageEntity(_damageSource, _strength, _bOnlyLocal);
		if (IsDead || IsInvulnerable || Health <= 0)
		{
			return false;
		}
		Health = Mathf.Max(Health - _strength, 0);
		return true;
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

	public float zq()
	{
		return deathTime;
	}

	public override void SetAlive()
	{
		base.SetAlive();
		Health = GetMaxHealth();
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
		GamePaths.ll(modelTransform.gameObject, _layer);
	}
}
