/// <summary>
/// An object a memory pool hands out again: Reset clears it for its next use.
/// </summary>
public interface IMemoryPoolableObject
{
	void Reset();
}
