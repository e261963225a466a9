public abstract class EntityAITask
{
	public LivingEntity entity;
	protected World world;
	private int priority;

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

	public virtual void ReceiveMessage(string _par1)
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

	public virtual void SetPriority(int _b)
	{
		priority = _b;
	}

	public virtual int GetPriority()
	{
		return priority;
	}

	public virtual bool ShouldExecutePath(PathFollower _path)
	{
		return false;
	}
}
