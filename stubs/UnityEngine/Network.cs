// Stand-in for the Unity engine (UnityEngine.dll): legacy networking, which here only signals.
// InitializeServer answers NoError and raises OnServerInitialized; Connect tries a TCP connection to
// the address and port and raises OnConnectedToServer, or OnFailedToConnect with ConnectionFailed.
// The master server lists no hosts. WWW makes a real HTTP request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15
	}

	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		OthersBuffered = 5,
		All = 2,
		AllBuffered = 6
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer
	{
	}

	public class NetworkView : Behaviour
	{
		/// <summary>
		/// Calls the method only on this object, through SendMessage, passing the sole argument or
		/// none; the Others modes, and Server on a client, do nothing here, unlike Unity, which
		/// sends the call to the other peers.
		/// </summary>
		public void RPC(string _name, RPCMode _mode, params object[] _args)
		{
			if (_mode == RPCMode.All || _mode == RPCMode.AllBuffered || _mode == RPCMode.Server && Network.isServer)
			{
				gameObject.SendMessage(_name, _args.Length == 1 ? _args[0] : null);
			}
		}
	}

	public static class Network
	{
		public static bool isServer { get; private set; }
		public static bool isClient { get; private set; }

		/// <summary>
		/// The arguments are ignored and no port is opened, unlike Unity, which starts listening
		/// for clients.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int _connections, int _port, bool _useNat)
		{
			isServer = true;
			Engine.Post(() => Engine.Broadcast("OnServerInitialized"));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string _ip, int _port)
		{
			bool ok;
			try
			{
				using (TcpClient client = new TcpClient())
				{
					ok = client.ConnectAsync(_ip, _port).Wait(3000) && client.Connected;
				}
			}
			catch (Exception)
			{
				ok = false;
			}
			isClient = ok;
			if (ok)
			{
				Engine.Post(() => Engine.Broadcast("OnConnectedToServer"));
			}
			else
			{
				Engine.Post(() => Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
			}
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			isServer = isClient = false;
		}

		/// <summary>
		/// Always 0 here, unlike Unity, which reports the measured ping.
		/// </summary>
		public static int GetAveragePing(NetworkPlayer _player) { return 0; }
	}

	public sealed class HostData
	{
		public string gameName;
		public int connectedPlayers;
		public int port;
		public string comment;
	}

	/// <summary>No master server is reached here: the host list stays empty.</summary>
	public static class MasterServer
	{
		public static string ipAddress { get; set; }
		public static int port { get; set; }

		public static void RequestHostList(string _gameType) { }
		public static HostData[] PollHostList() { return new HostData[0]; }
		public static void ClearHostList() { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string _name, string _value) { fields.Add(new KeyValuePair<string, string>(_name, _value)); }
		public void AddField(string _name, int _value) { AddField(_name, _value.ToString()); }
	}

	/// <summary>A real HTTP request, made in the background; yield it in a coroutine to wait for it.</summary>
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly Task task;

		public WWW(string _url) : this(_url, (WWWForm)null) { }

		public WWW(string _url, WWWForm _form)
		{
			url = _url;
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = _form == null ? await http.GetAsync(_url) : await http.PostAsync(_url, new FormUrlEncodedContent(_form.fields));
					bytes = await response.Content.ReadAsByteArrayAsync();
					text = System.Text.Encoding.UTF8.GetString(bytes);
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = (e.InnerException ?? e).Message;
					text = string.Empty;
					bytes = new byte[0];
				}
				progress = 1f;
			});
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get; private set; }
		public string text { get; private set; }
		public byte[] bytes { get; private set; }
		public float progress { get; private set; }
		/// <summary>
		/// Both give a new empty object on every read, not one decoded from the downloaded bytes,
		/// unlike Unity.
		/// </summary>
		public AssetBundle assetBundle { get { return new AssetBundle(); } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }

		public void Dispose() { }
	}
}
