public class EntityAITaskEntry
{
	public EntityAITask task;
	public int priority;
	private EntityAITasks tasks;

	public EntityAITaskEntry(EntityAITasks _eait, int par2, EntityAITask par3EntityAIBase)
	{
		priority = par2;
		task = par3EntityAIBase;
        tasks = _eait;
	}
}
