/// <summary>
/// Console command that prints a notice and calls GameManager.Shutdown. Its second alias is empty,
/// which ConsoleWindow never matches, so only "shutdown" runs it.
/// </summary>
public class ShutdownCommand : ConsoleCommand
{
	public ShutdownCommand(ConsoleWindow _console, GameManager _gm) : base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"shutdown",
			string.Empty
		};
	}

	public override void Execute(string[] _params)
	{
		this.m_Console.Print("Shutting server down...");
		this.gameManager.Shutdown();
	}

	public override string GetDescription()
	{
		return "shuts down the game";
	}

	private GameManager gameManager;
}
