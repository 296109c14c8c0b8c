using System;
using System.Collections.Generic;

/// <summary>
/// The save, serialised with Newtonsoft. Collections start empty because the deserialiser appends
/// into them.
/// </summary>
public class UserData
{
    public List<int> catUserData = new List<int>();
    public int maxLv;
    public int newbie;
    public float moneyb;
    public int moneye;
    public int diamond;
    public DateTime logoutTime;
    public DateTime moneyTime;
    public int tools1;
    public int tools2;
    public DateTime adSpeedEndTime;
    public Dictionary<int, int> catBuyNum = new Dictionary<int, int>();

    /// <summary>
    /// Seconds left of the speed boost, negative when none is running.
    /// </summary>
    public float getSpeed2Have()
    {
        return (float)(adSpeedEndTime - Fun.Now).TotalSeconds;
    }

    public void initData()
    {
        maxLv = 1;
        newbie = 0;
        catUserData.Add(1);
        for (int i = 1; i < globalData.MaxPlace; i++)
        {
            catUserData.Add(0);
        }
        // 1000 coins: the tutorial buys a level 1 cat (100) and tool 1 level 1 (300).
        moneyb = 1;
        moneye = 3;
        diamond = 0;
        logoutTime = Fun.Now;
        moneyTime = logoutTime;
        adSpeedEndTime = logoutTime;
    }
}
