using System.Globalization;
using System.Xml;

/// <summary>
/// What an item does on attack or use: read from its action element of items.xml, with the
/// seconds between two (delay) and how far it reaches (range).
/// </summary>
public abstract class ItemAction
{
	public float Delay;

	public float Range;

	public virtual void ReadFromXml(XmlElement _element)
	{
		Delay = float.Parse(_element.GetAttribute("delay"), CultureInfo.InvariantCulture);
		Range = float.Parse(_element.GetAttribute("range"), CultureInfo.InvariantCulture);
	}

	public virtual bool IsAimingGunPossible(ItemActionData _data)
	{
		return false;
	}

	/// <summary>
	/// The action as its button goes down (false) or is let go (true); nothing here.
	/// </summary>
	public virtual void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
	}
}
