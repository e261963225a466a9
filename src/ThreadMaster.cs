using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Creates the game's named background threads; ThreadNames lists those still running.
/// </summary>
public class ThreadMaster
{
	private static List<Thread> threads = new List<Thread>();

	public static List<string> ThreadNames
	{
		get
		{
			lock (threads)
			{
				threads.RemoveAll(t => !t.IsAlive && t.ThreadState != ThreadState.Unstarted);
				return threads.ConvertAll(t => t.Name);
			}
		}
	}

	public static Thread Create(string _name, ThreadStart _start)
	{
		Thread thread = new Thread(_start);
		thread.Name = _name;
		thread.IsBackground = true;
		lock (threads)
		{
			threads.Add(thread);
		}
		return thread;
	}
}
