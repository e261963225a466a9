using UnityEngine;

public class Command_aiddebug : ConsoleCommand {

	public Command_aiddebug(ConsoleSdtd _console) : base(_console) {
	}
	public override string[] Names() {
		return new string[] {"aiddebug"};
	}

	public override void Run(string[] _params) {
		// Flips the shared flag rather than setting it, so running the command twice restores the
		// original state; any arguments are ignored.
		AIDirectorConstants.DebugOutput = !AIDirectorConstants.DebugOutput;
		if (AIDirectorConstants.DebugOutput) {
			m_Console.SendResult("AIDirector debug output is ON.");
		} else {
			m_Console.SendResult("AIDirector debug output is OFF.");
		}
	}
	public override string Description() {
		return "Toggles AIDirector debug output.";
	}
}
