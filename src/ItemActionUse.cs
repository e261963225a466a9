using System.Globalization;
using System.Xml;
using UnityEngine;


/// <summary>
/// Use action read from XML with an optional delay and start sound.
/// </summary>
public abstract class ItemActionUse : ItemAction
{
    protected string soundStart;

    public override void ReadFromXml( XmlElement elementAttack )
    {
        if(!elementAttack.HasAttribute("delay"))
        {
            // A missing delay means none.
            this.Delay = 0f;
        }
        else
        {
            // Read with a point as decimal separator, as the XML writes it, whatever the culture.
            this.Delay = float.Parse(elementAttack.GetAttribute("delay"), CultureInfo.InvariantCulture);
        }
        // A missing attribute leaves soundStart unchanged.
        if(elementAttack.HasAttribute("sound_start"))
        {
            this.soundStart = elementAttack.GetAttribute("sound_start");
        }
    }
}
