/// <summary>
/// Which way a package may travel: both ways, or from the server to its clients only.
/// </summary>
public enum NetPackageSendDirection
{
	Both,
	ToClient
}
