/// <summary>
/// The string test the scripts call as a method.
/// </summary>
public static class StringExtensions
{
	public static bool IsEmpty(this string _s)
	{
		return _s.Length == 0;
	}
}
