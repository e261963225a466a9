/// <summary>
/// How far an item action has gone, as NetPackage_ItemActionEffects tells the other sides.
/// </summary>
public enum ItemActionFiringState
{
}
