using System.Xml;

/// <summary>
/// What an item does on attack or use: read from its element of items.xml.
/// </summary>
public abstract class ItemAction
{
	public float Delay;

	public virtual void ReadFromXml(XmlElement _element)
	{
	}

	public virtual bool IsAimingGunPossible(ItemActionData _data)
	{
		return false;
	}
}
