/*
 * Console command that sets the world time from a keyword or a number and prints the value it set.
 */
using System;

public class SetTimeCommand : ConsoleCommand
{
	public SetTimeCommand(ConsoleWindow _console, GameManager _gm) : base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"settime",
			"st"
		};
	}

	public override void Execute(string[] _params)
	{
		int time = 0;
		if (_params.Length > 0)
		{
			if (_params[0].Equals("day"))
			{
				time = 8000;
			}
			else if (_params[0].Equals("night"))
			{
				time = 21000;
			}
			else
			{
				// Numbers are offsets from 8000, so "1000" sets 9000. Text that does not parse
				// counts as 0 and sets 8000, and no parameter at all sets 0.
				int.TryParse(_params[0], out time);
				time += 8000;
			}
		}
		this.gameManager.World.worldTime = (ulong)time;
		this.m_Console.Print("Set time to " + time);
	}

	public override string GetDescription()
	{
		return "sets the time";
	}

	private GameManager gameManager;
}
