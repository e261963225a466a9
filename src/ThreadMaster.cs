using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Creates the game's named background threads and keeps them listed.
/// </summary>
public class ThreadMaster
{
	public static List<Thread> Threads = new List<Thread>();

	public static Thread Create(string _name, ThreadStart _start)
	{
		Thread thread = new Thread(_start);
		thread.Name = _name;
		thread.IsBackground = true;
		lock (Threads)
		{
			Threads.RemoveAll(t => !t.IsAlive && t.ThreadState != ThreadState.Unstarted);
			Threads.Add(thread);
		}
		return thread;
	}
}
