/*
 * Console command that flips the static AudioManager.DebugOutput flag each time it runs, ignoring
 * any parameters, then prints the resulting state.
 */
using UnityEngine;

public class Command_sounddebug : ConsoleCommand {

	public Command_sounddebug(ConsoleWindow _console) : base(_console) {
	}
	public override string[] GetAliases() {
		return new string[] {"sounddebug"};
	}

	public override void Execute(string[] _params) {
		AudioManager.DebugOutput = !AudioManager.DebugOutput;
		// The flag is checked after the flip, so the printed state matches the new value.
		if (AudioManager.DebugOutput) {
			m_Console.Print("SoundManager debug output is ON.");
		} else {
			m_Console.Print("SoundManager debug output is OFF.");
		}
	}
	public override string GetDescription() {
		return "Toggles SoundManager debug output.";
	}
}
