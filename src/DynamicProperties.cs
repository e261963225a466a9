using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Named string values read from the property elements of a config entry.
/// </summary>
public class DynamicProperties
{
	public Dictionary<string, string> Values = new Dictionary<string, string>();

	/// <summary>
	/// Every property child: name and value attributes.
	/// </summary>
	public void Read(XmlElement _element)
	{
		foreach (XmlElement property in _element.SelectNodes("property"))
		{
			Values[property.GetAttribute("name")] = property.GetAttribute("value");
		}
	}

	public int GetInt(string _name)
	{
		return Values.ContainsKey(_name) ? int.Parse(Values[_name]) : 0;
	}

	public float GetFloat(string _name)
	{
		return Values.ContainsKey(_name) ? float.Parse(Values[_name], CultureInfo.InvariantCulture) : 0f;
	}

	public bool GetBool(string _name)
	{
		return Values.ContainsKey(_name) && bool.Parse(Values[_name]);
	}
}
