/// <summary>
/// When a block drops items.
/// </summary>
public enum EnumDropEvent
{
	Destroy
}
