/*
 * Holds one tool definition: a comma list of per-level values and a '|' separated list of "b,e"
 * price pairs, both parsed by Init.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

public class toolXML {
    public int id;
    public string name;
    public string desc;
    public int maxLv;
    public List<STRUBigMoney> be = new List<STRUBigMoney>();
    public List<int> parm = new List<int>();
    public List<string> listbe = new List<string>();
    public void Init(XmlElement _toolXml) {
        id = int.Parse(_toolXml.GetAttribute("id"));
        name = _toolXml.GetAttribute("name");
        desc = _toolXml.GetAttribute("desc");
        string valueAttr = _toolXml.GetAttribute("value");
        string[] values = valueAttr.Split(',');
        // maxLv is the number of values, so "5,10,20" gives three levels, parm[0] to parm[2].
        maxLv = values.Length;
        for (int i = 0; i < values.Length; i++) {
            parm.Add(int.Parse(values[i]));
        }
        string priceAttr = _toolXml.GetAttribute("be");
        // Each price is also formatted by Fun.moneyToABC into listbe at the same index, which
        // UIShop reads by level; "1.5,3|2,4" yields two entries.
        string[] prices = priceAttr.Split('|');
        for (int j = 0; j < prices.Length; j++) {
            string[] parts = prices[j].Split(',');
            STRUBigMoney money = new STRUBigMoney();
            money.b = float.Parse(parts[0], CultureInfo.InvariantCulture);
            money.e = int.Parse(parts[1]);
            be.Add(money);
            listbe.Add(Fun.moneyToABC(money.b, money.e));
        }
    }
}
