/// <summary>
/// Static settings shared by the program: lang is the folder name in gameRoot's resource paths, and
/// the other fields hold level and place limits and timing and reward values.
/// </summary>
public static class globalData
{
    public static string lang = "en";
    public static int MaxLevel = 30;
    public static int LineNumber = 4;
    public static int MaxPlace = 12;
    public static float PixelH = 1.47f;
    public static float PixelV = 1.73f;
    public static float freeCatCD = 30f;
    public static float adCatCD = 60f;
    public static float onlineCD = 120f;
    public static float onlineGet5Time = 60;
    public static int onlineGet5Reward = 5;

    public static float catGetSpeed = 0.5f;
    public static float catAdSpeedSec = 150f;
    public static float catAdLong = 1800f;
    public static int catAdSpeedDiamond = 3;
}
