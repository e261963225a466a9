/// <summary>
/// What damage does to an entity: its source, and whether it kills.
/// </summary>
public class DamageResponse
{
	public DamageSource Source;

	public bool Fatal;

	public static DamageResponse New(DamageSource _source, bool _fatal)
	{
		return new DamageResponse { Source = _source, Fatal = _fatal };
	}
}
