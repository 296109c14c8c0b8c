/// <summary>
/// Plain data record for a shop offer; diamond is its price.
/// </summary>
public class BE
{
    public int buyNum;//已购数量
    public int buyStat;
    public float b;
    public int e;
    public int diamond;//钻石
}
