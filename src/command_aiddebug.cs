/*
 * Console command that flips the static AIDirectorConstants.DebugOutput flag each time it runs,
 * ignoring any parameters, then prints the resulting state.
 */
using UnityEngine;

public class Command_aiddebug : ConsoleCommand {

	public Command_aiddebug(ConsoleWindow _console) : base(_console) {
	}
	public override string[] GetAliases() {
		return new string[] {"aiddebug"};
	}

	public override void Execute(string[] _params) {
		AIDirectorConstants.DebugOutput = !AIDirectorConstants.DebugOutput;
		// The flag is read after the flip, so the message reports the new value.
		if (AIDirectorConstants.DebugOutput) {
			m_Console.Print("AIDirector debug output is ON.");
		} else {
			m_Console.Print("AIDirector debug output is OFF.");
		}
	}
	public override string GetDescription() {
		return "Toggles AIDirector debug output.";
	}
}
