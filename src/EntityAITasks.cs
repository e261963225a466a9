using System.Collections.Generic;

/// <summary>
/// The AI tasks of an entity, run each tick: a running task that can no longer be used is reset,
/// a task that may start and should starts, and the running ones update. The lower the priority
/// number, the more a task counts.
/// </summary>
public class EntityAITasks
{
	private List<EntityAITaskEntry> taskEntries = new List<EntityAITaskEntry>();

	private List<EntityAITaskEntry> executingEntries = new List<EntityAITaskEntry>();

	private LivingEntity entity;

	public EntityAITasks(LivingEntity _entity)
	{
		entity = _entity;
	}

	public void AddTask(int _priority, EntityAITask _task)
	{
		_task.SetEntity(entity);
		taskEntries.Add(new EntityAITaskEntry(this, _priority, _task));
	}

	public void OnUpdateTasks()
	{
		foreach (EntityAITaskEntry entry in taskEntries)
		{
			if (executingEntries.Contains(entry))
			{
				if (CanRun(entry) && entry.task.CanUse())
				{
					continue;
				}
				entry.task.ResetTask();
				executingEntries.Remove(entry);
			}
			if (CanRun(entry) && entry.task.ShouldExecute())
			{
				// Running tasks of lesser priority that share a mutex bit give way.
				foreach (EntityAITaskEntry other in executingEntries.FindAll(e => e.priority > entry.priority && (e.task.MutexBits & entry.task.MutexBits) != 0))
				{
					other.task.ResetTask();
					executingEntries.Remove(other);
				}
				entry.task.StartExecuting();
				executingEntries.Add(entry);
			}
		}
		foreach (EntityAITaskEntry entry in executingEntries)
		{
			entry.task.UpdateTask();
		}
	}

	/// <summary>
	/// No running task of the same or more priority shares a mutex bit with it, and none of lesser
	/// priority that does can be interrupted.
	/// </summary>
	private bool CanRun(EntityAITaskEntry _entry)
	{
		foreach (EntityAITaskEntry other in executingEntries)
		{
			if (other == _entry || (other.task.MutexBits & _entry.task.MutexBits) == 0)
			{
				continue;
			}
			if (other.priority <= _entry.priority || !other.task.IsInterruptible())
			{
				return false;
			}
		}
		return true;
	}
}
