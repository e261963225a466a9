using UnityEngine;

public class Command_sounddebug : ConsoleCommand {

	public Command_sounddebug(ConsoleSdtd _console) : base(_console) {
	}
	public override string[] Names() {
		return new string[] {"sounddebug"};
	}

	public override void Run(string[] _params) {
		// Toggles the static flag on AudioManager; the message reads back the new value, so it
		// always matches the state after flipping.
		AudioManager.AudioManager.DebugOutput = !AudioManager.AudioManager.DebugOutput;
		if (AudioManager.AudioManager.DebugOutput) {
			// Says SoundManager although the flag lives on AudioManager.
			m_Console.SendResult("SoundManager debug output is ON.");
		} else {
			m_Console.SendResult("SoundManager debug output is OFF.");
		}
	}
	public override string Description() {
		return "Toggles SoundManager debug output.";
	}
}
