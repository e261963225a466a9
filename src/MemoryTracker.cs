using System;

/// <summary>
/// Tells how much memory the game uses.
/// </summary>
public class MemoryTracker
{
	public static MemoryTracker Instance = new MemoryTracker();

	public void Dump()
	{
		Log.Out("Memory: " + GC.GetTotalMemory(false) / 1024 + " KB managed, " + Environment.WorkingSet / 1024 + " KB in all");
	}
}
