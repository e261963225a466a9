/// <summary>
/// The state of one action of a held item: who holds it.
/// </summary>
public class ItemActionData
{
	public LivingEntity invoker;

	public ItemActionData(LivingEntity _invoker)
	{
		invoker = _invoker;
	}
}
