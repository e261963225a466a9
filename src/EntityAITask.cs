/// <summary>
/// Base for one AI behaviour of a LivingEntity. Subclasses decide in ShouldExecute whether to run,
/// which CanUse returns by default, and the hooks StartExecuting, UpdateTask and ResetTask do
/// nothing unless overridden. SetEntity must be called before world is used.
/// </summary>
public abstract class EntityAITask
{
	public LivingEntity entity;
	protected World world;
	private int priority;
	// Tasks that share a bit do not run at once.
	public int MutexBits;

	public abstract bool ShouldExecute();

	public EntityAITask()
	{
		priority = 0;
	}

	public virtual void SetEntity(LivingEntity _theEntity)
	{
		entity = _theEntity;
		world = entity.GameWorld;
	}

	public virtual void ReceiveMessage(string _message)
	{
	}

	public virtual bool CanUse()
	{
		return ShouldExecute();
	}

	public virtual bool IsInterruptible()
	{
		return true;
	}

	public virtual void StartExecuting()
	{
	}

	public virtual void ResetTask()
	{
	}

	public virtual void UpdateTask()
	{
	}

	public virtual void SetPriority(int _priority)
	{
		priority = _priority;
	}

	public virtual int GetPriority()
	{
		return priority;
	}

	public virtual bool ShouldExecutePath(PathFollower _path)
	{
		return false;
	}

	/// <summary>
	/// The entity has somewhere to go: a target, or a noise it heard.
	/// </summary>
	public static bool EntityHasTarget(LivingEntity _entity)
	{
		return _entity.getEntityTarget() != null || _entity.GetNoisySpot() != UnityEngine.Vector3.zero;
	}

	public static UnityEngine.Vector3 GetTargetPos(LivingEntity _entity)
	{
		// Prefers the target entity's position; otherwise it returns the noisy spot, which
		// EntityHasTarget treats as empty when it equals Vector3.zero.
		return _entity.getEntityTarget() != null ? _entity.getEntityTarget().GetPosition() : _entity.GetNoisySpot();
	}
}
