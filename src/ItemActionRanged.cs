/// <summary>
/// A gun's attack: the crosshair opens between its smallest and largest area as the shooter moves
/// and fires.
/// </summary>
public class ItemActionRanged : ItemAction
{
	public int CrosshairMinArea;

	public int CrosshairMaxArea;

	public override bool IsAimingGunPossible(ItemActionData _data)
	{
		return true;
	}
}
