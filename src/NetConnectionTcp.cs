using System.Net.Sockets;

/// <summary>
/// A NetConnection over an open TCP socket, its reader and writer threads started: the server has
/// one for each client it took, a client one to its server. Disconnect lets the writer send what
/// is queued, then it closes the socket.
/// </summary>
public class NetConnectionTcp : NetConnection
{
	public NetConnectionTcp(TcpClient _client, int _id)
	{
		id = _id;
		ThreadMaster.Create("thread_CommReader", () => thread_CommReader(_client)).Start();
		ThreadMaster.Create("thread_CommWriter", () => thread_CommWriter(_client)).Start();
	}
}
