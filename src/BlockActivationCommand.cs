/// <summary>
/// One thing one can do with a block: its text, its icon, and whether it can be done now.
/// </summary>
public class BlockActivationCommand
{
	public string text;

	public string icon;

	public bool enabled;

	public BlockActivationCommand(string _text, string _icon, bool _enabled)
	{
		text = _text;
		icon = _icon;
		enabled = _enabled;
	}
}
