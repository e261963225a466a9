/*
 * Console command that turns a scope of the shared DebugLog instance on or off.
 */
using System;

public class ToggleScopeCommand : ConsoleCommand
{
	public ToggleScopeCommand(ConsoleWindow _console) : base(_console)
	{
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"enablescope",
			"es"
		};
	}

	public override void Execute(string[] _params)
	{
		if (_params.Length == 1)
		{
			DebugLog.instance.enableScope(_params[0], true);
			this.m_Console.Print("Enabled scope " + _params[0]);
		}
		else if (_params.Length == 2)
		{
			// With two parameters only the exact string 1 enables, and anything else disables. One
			// parameter always enables, and any other count prints a syntax error.
			bool bEnable = _params[1].Equals("1");
			DebugLog.instance.enableScope(_params[0], bEnable);
			this.m_Console.Print(string.Concat(new string[]
			{
				string.Empty,
				(!bEnable) ? "Disabled" : "Enabled",
				" scope ",
				_params[0]
			}));
		}
		else
		{
			this.m_Console.Print("Syntax error in params!");
		}
	}

	public override string GetDescription()
	{
		return "toggle debug scope";
	}
}
