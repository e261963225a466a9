/// <summary>
/// Switches of the AI director.
/// </summary>
public class AIDirectorConstants
{
	public static bool DebugOutput;
}
