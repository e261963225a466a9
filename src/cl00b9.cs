/// <summary>
/// Holds two shared RPC name strings, for allowing and denying a player.
/// </summary>
public class cl00b9
{
    public static string eSigOptionRequestName = "RPC_PlayerAllowed";

	public static string eSigOptionDenyName = "RPC_PlayerDenied";
}
