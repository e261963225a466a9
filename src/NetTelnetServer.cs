/*
 * Runs one accept thread for the listener, plus one thread per connected client. All threads share
 * the clients list, and every access to it takes a lock. A client thread registers its writer and
 * turns each non-blank trimmed line into a console command until the connection ends; then it
 * unregisters and closes. Stop stops the listener, which ends the accept loop, and closes every
 * client stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Serves the console over TCP: each line a client sends is queued as a console command, and each
/// console entry is written back to every connected client.
/// </summary>
public class NetTelnetServer
{
	private ConsoleWindow console;

	private TcpListener listener;

	private List<StreamWriter> clients = new List<StreamWriter>();

	public NetTelnetServer(ConsoleWindow _console, int _port)
	{
		this.console = _console;
		// Listens on loopback only, so connections come from the same machine.
		this.listener = new TcpListener(IPAddress.Loopback, _port);
		this.listener.Start();
		this.console.SetTelnetServer(this);
		ThreadMaster.Create("thread_TelnetAccept", new ThreadStart(this.thread_Accept)).Start();
	}

	private void thread_Accept()
	{
		try
		{
			while (true)
			{
				TcpClient client = this.listener.AcceptTcpClient();
				ThreadMaster.Create("thread_TelnetClient", () => this.thread_Client(client)).Start();
			}
		}
		catch (SocketException)
		{
		}
		catch (ObjectDisposedException)
		{
		}
		catch (InvalidOperationException)
		{
			// Stopped before the first accept.
		}
	}

	private void thread_Client(TcpClient _client)
	{
		NetworkStream stream = _client.GetStream();
		// No byte-order mark, CRLF line ends, and a flush after every line, so output reaches the
		// client at once.
		StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\r\n" };
		lock (this.clients)
		{
			this.clients.Add(writer);
		}
		try
		{
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length > 0)
				{
					this.console.EnqueueCommand(line);
				}
			}
		}
		catch (IOException)
		{
		}
		lock (this.clients)
		{
			this.clients.Remove(writer);
		}
		_client.Close();
	}

	public void WriteToClient(string _line)
	{
		lock (this.clients)
		{
			// The copy lets a failed writer be removed inside the loop without breaking the
			// enumeration.
			foreach (StreamWriter writer in this.clients.ToArray())
			{
				try
				{
					writer.WriteLine(_line);
				}
				catch (Exception)
				{
					this.clients.Remove(writer);
				}
			}
		}
	}

	public void Stop()
	{
		this.listener.Stop();
		lock (this.clients)
		{
			foreach (StreamWriter writer in this.clients)
			{
				writer.BaseStream.Close();
			}
			this.clients.Clear();
		}
	}
}
