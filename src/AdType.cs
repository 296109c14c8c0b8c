/// <summary>
/// Panel codes of rewarded ads; AdDoIt routes each reward back by this code.
/// </summary>
public static class AdType
{
    public const int getOff = 1;
    public const int getFreeCatPit = 2;
    public const int speedUpCatPit = 3;
    public const int addSpeed = 4;
    public const int get5x = 5;
    public const int getDiamond = 6;
}
