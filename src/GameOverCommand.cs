/// <summary>
/// Console command, with aliases gameover and go, that ignores its parameters and sets the game
/// manager's state to EnumGameState.Over.
/// </summary>
public class GameOverCommand : ConsoleCommand
{
	public GameOverCommand(ConsoleWindow _console, GameManager _gm) : base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"gameover",
			"go"
		};
	}

	public override void Execute(string[] _params)
	{
		this.gameManager.SetGameState(EnumGameState.Over);
	}

	public override string GetDescription()
	{
		return "sets the game state to GameOver";
	}

	private GameManager gameManager;
}
