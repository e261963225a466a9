/// <summary>
/// A category of selection boxes: its name, its owner, if any, and whether its boxes show.
/// </summary>
public class SelectionCategory
{
	public string name;

	public ISelectionBoxCallback callback;

	public bool bVisible = true;
}
