/// <summary>
/// A money amount worth b * 10^e.
/// </summary>
public struct STRUBigMoney
{
    public float b;
    public int e;
}
