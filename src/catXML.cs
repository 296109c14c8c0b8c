/*
 * Holds one cat definition read from an XML element. Init copies the text attributes as they are
 * and parses the numeric ones; floats use the invariant culture, so a '.' decimal point is
 * expected whatever the device locale, while ints use the current culture.
 */
using System.Globalization;
using System.Xml;

public class catXML {
    public int id;
    public string name;
    public string race;
    public string trait;
    public string bri;
    public string height;
    public string weight;
    public string desc;
    public float getb;
    public int gete;
    public float longtime;
    public float buyb;
    public int buye;
    public int diamond;
    public float sellb;
    public int selle;
    public float xishu;
    public float showm;
    public float showt;
    public void Init(XmlElement _catXml) {
        // GetAttribute returns an empty string for a missing attribute, so a missing numeric
        // attribute makes Parse throw.
        id = int.Parse(_catXml.GetAttribute("id"));
        name = _catXml.GetAttribute("name");
        race = _catXml.GetAttribute("race");
        trait = _catXml.GetAttribute("trait");
        bri = _catXml.GetAttribute("bri");
        height = _catXml.GetAttribute("height");
        weight = _catXml.GetAttribute("weight");
        desc = _catXml.GetAttribute("desc");
        getb = float.Parse(_catXml.GetAttribute("produceB"), CultureInfo.InvariantCulture);
        gete = int.Parse(_catXml.GetAttribute("produceE"));
        // Scaled by 0.001 on load, so a time of 2500 is stored as 2.5.
        longtime = float.Parse(_catXml.GetAttribute("time"), CultureInfo.InvariantCulture) * 0.001f;
        buyb = float.Parse(_catXml.GetAttribute("goldB"), CultureInfo.InvariantCulture);
        buye = int.Parse(_catXml.GetAttribute("goldE"));
        diamond = int.Parse(_catXml.GetAttribute("diamond"));
        sellb = float.Parse(_catXml.GetAttribute("huigouB"), CultureInfo.InvariantCulture);
        selle = int.Parse(_catXml.GetAttribute("huigouE"));
        xishu = float.Parse(_catXml.GetAttribute("xishu"), CultureInfo.InvariantCulture);
        // showm and showt come from valueH and valueS; UIShop uses them as fractions of a bar
        // width.
        showm = float.Parse(_catXml.GetAttribute("valueH"), CultureInfo.InvariantCulture);
        showt = float.Parse(_catXml.GetAttribute("valueS"), CultureInfo.InvariantCulture);
    }
}
