/// <summary>
/// How a gun is aimed; the guns tell no kinds apart yet.
/// </summary>
public enum GunAimingType
{
}
