using System.Collections.Generic;

/// <summary>
/// The named groups of groups.xml, each with the names of its members.
/// </summary>
public class Groups
{
	public static Dictionary<string, List<string>> list = new Dictionary<string, List<string>>();

	public static void Cleanup()
	{
		list.Clear();
	}
}
