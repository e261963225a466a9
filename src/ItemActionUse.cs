using System.Globalization;
using System.Xml;
using UnityEngine;


/// <summary>
/// Use action read from XML with an optional delay and start sound.
/// </summary>
public abstract class ItemActionUse : ItemAction
{
    protected string soundStart;

    public override void ReadFromXml( XmlElement _element )
    {
        if(!_element.HasAttribute("delay"))
        {
            // A missing delay means none.
            this.Delay = 0f;
        }
        else
        {
            // Read with a point as decimal separator, as the XML writes it, whatever the culture.
            this.Delay = float.Parse(_element.GetAttribute("delay"), CultureInfo.InvariantCulture);
        }
        // A missing attribute leaves soundStart unchanged.
        if(_element.HasAttribute("sound_start"))
        {
            this.soundStart = _element.GetAttribute("sound_start");
        }
    }
}
