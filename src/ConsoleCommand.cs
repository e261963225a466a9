using System;

/// <summary>
/// A command of the console: the names it answers to, what it does, and its line in the help.
/// </summary>
public abstract class ConsoleCommand
{
	protected ConsoleWindow m_Console;

	public ConsoleCommand(ConsoleWindow _console)
	{
		this.m_Console = _console;
	}

	public abstract string[] GetAliases();

	public abstract void Execute(string[] _params);

	public abstract string GetDescription();

	/// <summary>
	/// The interval in milliseconds at which "loop" reruns this command.
	/// </summary>
	public virtual int GetLoopInterval()
	{
		return 1000;
	}

	/// <summary>
	/// Prints this command's line of the help: its aliases, then its description.
	/// </summary>
	public virtual void PrintHelpLine(ConsoleWindow _console)
	{
		_console.Print(" " + string.Join(", ", Array.FindAll(this.GetAliases(), a => a.Length > 0)) + " => " + this.GetDescription());
	}
}
