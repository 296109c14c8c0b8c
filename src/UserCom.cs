using System;
using System.Collections.Generic;

/// <summary>
/// Values computed from the save and the cat and shop tables, plus the running rewards.
/// </summary>
public class UserCom
{
    /// <summary>
    /// One entry per discovered level, keyed by level.
    /// </summary>
    public Dictionary<int, BE> catLevelParma = new Dictionary<int, BE>();
    public float tool1 = 1;
    public float tool2 = 1;
    public float catSpeed = 1;
    public int online5parm = 1;
    public bool placeFulled;
    public int adCatId = 0;
    public DateTime lastADCatTime;
    public DateTime lastOnlineFree;
    /// <summary>
    /// Free cats waiting for a place; NetLiving.putFreeCat places them.
    /// </summary>
    public List<int> freeCats = new List<int>();
    /// <summary>
    /// Offline earnings or the online money gift, paid by getOff.
    /// </summary>
    public STRUBigMoney offMoney;
    private DateTime get5EndTime;
    private NetLiving hero;

    public UserCom(NetLiving _hero)
    {
        hero = _hero;
        for (int lv = 1; lv <= hero.userData.maxLv; lv++)
        {
            computCat(lv);
        }
        computBefore();
        computTools();
        checkFull();
        followTimers();
        lastADCatTime = Fun.Now;
        lastOnlineFree = lastADCatTime;
    }

    public int catFreeLevel()
    {
        return Math.Max(1, hero.userData.maxLv - 4);
    }

    public void computCat(int lv)
    {
        BE be = new BE();
        be.diamond = gameRoot.inst.catXMLDict[lv].diamond;
        catLevelParma[lv] = be;
        computPrice(lv);
    }

    /// <summary>
    /// Coin price = goldB/goldE times xishu to the power of the number bought.
    /// </summary>
    public void computPrice(int lv)
    {
        BE be = catLevelParma[lv];
        catXML xml = gameRoot.inst.catXMLDict[lv];
        hero.userData.catBuyNum.TryGetValue(lv, out be.buyNum);
        // The power is split into mantissa and exponent so that many purchases cannot overflow.
        double p = be.buyNum * Math.Log10(xml.xishu);
        int pe = (int)Math.Floor(p);
        Fun.checkE(xml.buyb * (float)Math.Pow(10, p - pe), xml.buye + pe, out be.b, out be.e);
    }

    /// <summary>
    /// Levels up to max(1, maxLv - 3) cost coins, the ones above up to maxLv - 1 cost diamonds, and
    /// maxLv itself is locked.
    /// </summary>
    public void computBefore()
    {
        int maxLv = hero.userData.maxLv;
        int coinsTop = Math.Max(1, maxLv - 3);
        foreach (KeyValuePair<int, BE> kv in catLevelParma)
        {
            kv.Value.buyStat = kv.Key <= coinsTop ? 1 : (kv.Key < maxLv ? 2 : 0);
        }
    }

    public void computTools()
    {
        List<int> parm1 = gameRoot.inst.toolXMLDict[1].parm;
        List<int> parm2 = gameRoot.inst.toolXMLDict[2].parm;
        tool1 = hero.userData.tools1 > 0 ? 1 + parm1[hero.userData.tools1 - 1] / 100f : 1;
        tool2 = hero.userData.tools2 > 0 ? 1 - parm2[hero.userData.tools2 - 1] / 100f : 1;
    }

    /// <summary>
    /// Follows the speed boost and the x5 bonus; true when either changed.
    /// </summary>
    public bool followTimers()
    {
        float speed = hero.userData.getSpeed2Have() > 0 ? globalData.catGetSpeed : 1;
        int parm5 = get5Have() > 0 ? globalData.onlineGet5Reward : 1;
        bool changed = speed != catSpeed || parm5 != online5parm;
        catSpeed = speed;
        online5parm = parm5;
        return changed;
    }

    public void checkFull()
    {
        placeFulled = !hero.userData.catUserData.Contains(0);
    }

    public void addFreeCat(int lv)
    {
        freeCats.Add(lv);
    }

    public void get4()
    {
        for (int i = 0; i < 4; i++)
        {
            addFreeCat(catFreeLevel());
        }
        CGuideClip.inst.checkFinish(7);
    }

    public void get5()
    {
        get5EndTime = Fun.Now.AddSeconds(globalData.onlineGet5Time);
        UIMain.inst.needComputSec = true;
        CGuideClip.inst.checkFinish(7);
    }

    /// <summary>
    /// Seconds left of the x5 bonus, negative when none is running.
    /// </summary>
    public float get5Have()
    {
        return (float)(get5EndTime - Fun.Now).TotalSeconds;
    }

    public void getDiamond()
    {
        hero.userData.diamond += 5;
        UIMain.inst.setDiamond(hero.userData.diamond.ToString());
        CGuideClip.inst.checkFinish(7);
    }

    public void getOff(int n)
    {
        float b; int e;
        Fun.mulE(offMoney.b, offMoney.e, n, out b, out e);
        hero.addMoney(b, e);
        offMoney = new STRUBigMoney();
        CGuideClip.inst.checkFinish(7);
    }
}
