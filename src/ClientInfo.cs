using UnityEngine;

/// <summary>
/// A client of the server: its id, and its player as the engine's network knows it.
/// </summary>
public class ClientInfo
{
	public int clientId;

	public NetworkPlayer networkPlayer;
}
