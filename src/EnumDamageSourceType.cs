/// <summary>
/// The kinds of damage that have no entity as their source.
/// </summary>
public enum EnumDamageSourceType
{
	Suicide
}
