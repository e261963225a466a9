/*
 * Console command that toggles the DebugMenuEnabled preference, but only for a fixed set of player
 * names, and reports the new state.
 */
using System;

public class DebugMenuCommand : ConsoleCommand
{
	public DebugMenuCommand(ConsoleWindow _console, GameManager _gm) : base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"debugmenu",
			"dm"
		};
	}

	public override void Execute(string[] _params)
	{
		// The name is lowercased before the comparison, so matching ignores case; parameters are
		// not read, so each call flips the current value.
		string text = GamePrefs.GetString(GamePrefsEnum.PlayerName).ToLower();
		if (!(text.Equals("player_one") || text.Equals("player_two") || text.Equals("sample studio") || text.Equals("player_three") || text.Equals("lead") || text.Equals("player_four")))
		{
			this.m_Console.Print("debugmenu disabled for this user");
		}
		else
		{
			GamePrefs.Set(GamePrefsEnum.DebugMenuEnabled, !GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled));
			// Reads the preference back after setting it, to print on or off.
			this.m_Console.Print("debugmenu " + ((!GamePrefs.GetBool(GamePrefsEnum.DebugMenuEnabled)) ? "off" : "on"));
		}
	}

	public override string GetDescription()
	{
		return "enables/disables the debugmenu (param=on|off)";
	}

	private GameManager gameManager;
}
