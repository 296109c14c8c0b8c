/// <summary>
/// One tool's settings. maxLv, parm, be and listbe are all indexed by level.
/// </summary>
public class toolXML {
    public int id;
    public string name;
    public string desc;
    public int maxLv;
    public System.Collections.Generic.List<STRUBigMoney> be = new System.Collections.Generic.List<STRUBigMoney>();
    public System.Collections.Generic.List<int> parm = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<string> listbe = new System.Collections.Generic.List<string>();
    public toolXML() {
    }
    /// <summary>
    /// Lists are appended, not cleared, so Init must run only once per instance.
    /// </summary>
    public void Init(System.Xml.XmlElement _toolXml) {
        id = int.Parse(_toolXml.GetAttribute("id"));
        name = _toolXml.GetAttribute("name");
        desc = _toolXml.GetAttribute("desc");
        string valueAttr = _toolXml.GetAttribute("value");
        string[] values = valueAttr.Split(new char[] {
                ','
            });
        // The number of comma-separated values sets maxLv. For example, "5,10,20" gives 3 levels.
        maxLv = values.Length;
        for (int i = 0; i < values.Length; i++) {
            parm.Add(int.Parse(values[i]));
        }
        // Prices are separated by '|' and each is a "mantissa,exponent" pair. For example,
        // "1.5,3|2,4" gives two prices, and every price needs both parts.
        string priceAttr = _toolXml.GetAttribute("be");
        string[] prices = priceAttr.Split(new char[] {
                '|'
            });
        for (int j = 0; j < prices.Length; j++) {
            string[] parts = prices[j].Split(new char[] {
                    ','
                });
            STRUBigMoney money = new STRUBigMoney();
            money.b = float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
            money.e = int.Parse(parts[1]);
            be.Add(money);
            // Formatted once here so the shop can display prices without reformatting them.
            listbe.Add(Fun.moneyToABC(money.b, money.e));
        }
    }
}
