/// <summary>
/// What hurts an entity: aqv is burning, aqw catching fire.
/// </summary>
public class DamageSource
{
	public static DamageSource aqv = new DamageSource("burning");

	public static DamageSource aqw = new DamageSource("fire");

	public string Name;

	public DamageSource(string _name)
	{
		Name = _name;
	}
}
