/// <summary>
/// Console command, with aliases listthreads and lt, that prints a Threads: heading and then each
/// name in ThreadMaster.ThreadNames as a numbered line starting at 1.
/// </summary>
public class ListThreadsCommand : ConsoleCommand
{
	public ListThreadsCommand(ConsoleWindow _console) : base(_console)
	{
	}

	public override string[] GetAliases()
	{
		return new string[]
		{
			"listthreads",
			"lt"
		};
	}

	public override void Execute(string[] _params)
	{
		this.m_Console.Print("Threads:");
		int number = 0;
		foreach (string name in ThreadMaster.ThreadNames)
		{
			this.m_Console.Print(string.Empty + ++number + ". " + name);
		}
	}

	public override string GetDescription()
	{
		return "lists all threads";
	}
}
