/// <summary>
/// Pairs one AI task with its priority and the EntityAITasks that owns it.
/// </summary>
public class EntityAITaskEntry
{
	public EntityAITask task;
	public int priority;
	private EntityAITasks tasks;

	public EntityAITaskEntry(EntityAITasks _tasks, int _priority, EntityAITask _task)
	{
		priority = _priority;
		task = _task;
        tasks = _tasks;
	}
}
