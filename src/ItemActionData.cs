/// <summary>
/// The state of one action of a held item.
/// </summary>
public class ItemActionData
{
}
