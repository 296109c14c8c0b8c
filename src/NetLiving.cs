/*
 * Holds the player's save, the derived values in userCom, and every change to money, diamonds,
 * cats and tools. Money is a Fun pair (mantissa, exponent), shown through moneyToABC. Spending
 * goes through payMoney or payDiamond, which show a message and return false when short, so
 * callers stop before changing anything. getMoney, getFreeCat, putFreeCat, getAdCat and
 * onlineReward compare times on each call and act once a cooldown has passed. InitNetLiving needs
 * gameRoot.inst with its save text, and UIMain.inst, to exist first.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player: the save, the computed values, and every action that spends or earns.
/// </summary>
public class NetLiving
{
    public UserData userData;
    public UserCom userCom;
    public CPlayerSound playerSound;
    public AdDoIt ad;
    /// <summary>
    /// Formatted income text, e.g. "18K/s".
    /// </summary>
    public string secMoney;
    /// <summary>
    /// Not part of the save; set at init, so the first free cat needs a full freeCatCD after start.
    /// </summary>
    public DateTime freeCatTime;

    public void InitNetLiving()
    {
        userData = JsonConvert.DeserializeObject<UserData>(gameRoot.inst.userDataText);
        // The save is read first because UserCom is built from this NetLiving.
        userCom = new UserCom(this);
        playerSound = gameRoot.inst.gameObject.AddComponent<CPlayerSound>();
        playerSound.InitUserSound();
        ad = gameRoot.inst.gameObject.AddComponent<AdDoIt>();
        freeCatTime = Fun.Now;

        // Offline earnings, for at most 7200 seconds away.
        double away = (Fun.Now - userData.moneyTime).TotalSeconds;
        // Absences of 60 s or less earn nothing. With 10000 s away and 2.5 per second, 2.5 x 7200
        // = 18000 = (1.8, 4), shown as "18K".
        if (away > 60)
        {
            STRUBigMoney sec = moneySec();
            Fun.mulE(sec.b, sec.e, (float)Math.Min(away, 7200), out userCom.offMoney.b, out userCom.offMoney.e);
            // moneyTime is reset only when offline earnings are granted.
            userData.moneyTime = Fun.Now;
            UIMain.inst.offgetUI.initOffUI(Fun.moneyToABC(userCom.offMoney.b, userCom.offMoney.e));
        }
    }

    public void addMoney(float b, int e)
    {
        // addE normalises the sum, so a negative b here subtracts.
        Fun.addE(userData.moneyb, userData.moneye, b, e, out userData.moneyb, out userData.moneye);
        UIMain.inst.setMoneyText(Fun.moneyToABC(userData.moneyb, userData.moneye));
    }

    private bool payMoney(float b, int e)
    {
        // enoughE subtracts the pairs and checks the sign; when short, nothing is charged.
        if (!Fun.enoughE(userData.moneyb, userData.moneye, b, e))
        {
            Fun.Msg(Language.GetLang(1103));
            return false;
        }
        // Paying is adding the negated mantissa, which also refreshes the money text.
        addMoney(-b, e);
        return true;
    }

    private bool payDiamond(int n)
    {
        if (userData.diamond < n)
        {
            Fun.Msg(Language.GetLang(1107));
            return false;
        }
        userData.diamond -= n;
        UIMain.inst.setDiamond(userData.diamond.ToString());
        return true;
    }

    /// <summary>
    /// Puts a cat on the first free place; the caller makes sure one is free.
    /// </summary>
    private void putCat(int lv)
    {
        // 0 marks an empty place. With no empty place IndexOf returns -1, hence the caller's
        // check.
        int place = userData.catUserData.IndexOf(0);
        userData.catUserData[place] = lv;
        catManager.inst.GetNewCat(lv, place);
        // checkFull runs after placing, so placeFulled reflects the new cat.
        userCom.checkFull();
    }

    public void buyCat(int idx)
    {
        if (userCom.placeFulled)
        {
            UIMain.inst.showFulltip();
            return;
        }
        BE be;
        if (!userCom.catLevelParma.TryGetValue(idx, out be))
        {
            return;
        }
        // buyStat 1 pays money, 2 pays diamonds, and any other value cannot be bought.
        if (be.buyStat == 1)
        {
            // The same price the shop and the cat home show.
            float b; int e;
            // For be = (5, 3) and tool2 = 0.9, the price is 4.5 x 10^3.
            Fun.checkE(be.b * userCom.tool2, be.e, out b, out e);
            if (!payMoney(b, e))
            {
                return;
            }
        }
        else if (be.buyStat == 2)
        {
            if (!payDiamond(be.diamond))
            {
                return;
            }
        }
        else
        {
            return;
        }
        int n;
        // TryGetValue leaves n at 0 for a first purchase, so the count becomes 1.
        userData.catBuyNum.TryGetValue(idx, out n);
        userData.catBuyNum[idx] = n + 1;
        // The price is recomputed after the count rises and before the views refresh, so they show
        // the next price.
        userCom.computPrice(idx);
        putCat(idx);
        catManager.inst.refreshCatHomePrice(idx);
        UIMain.inst.shopUI.refreshCatOne(idx);
    }

    /// <summary>
    /// Only the row of the next level buys; locked and owned rows are ignored.
    /// </summary>
    public void buyTool(int idx, ToolShopOne row)
    {
        toolXML t = gameRoot.inst.toolXMLDict[idx];
        // idx 1 reads tools1; any other idx reads tools2.
        int owned = idx == 1 ? userData.tools1 : userData.tools2;
        // With two levels owned, only the row whose lv is 2 buys, at price be[2]. At maxLv nothing
        // buys.
        if (row.lv != owned || owned >= t.maxLv)
        {
            return;
        }
        if (!payMoney(t.be[owned].b, t.be[owned].e))
        {
            return;
        }
        if (idx == 1)
        {
            userData.tools1++;
        }
        else
        {
            userData.tools2++;
        }
        userCom.computTools();
        // The cat home price is refreshed because tool2 scales cat prices.
        catManager.inst.refreshCatHomePrice(UIMain.inst.catHomeIdx);
        UIMain.inst.shopUI.buyToolRefresh(row);
        UIMain.inst.needComputSec = true;
        CGuideClip.inst.checkFinish(10);
    }

    /// <summary>
    /// Recycles the cat at place; catManager has already emptied the view.
    /// </summary>
    public void dropCat(int place, int id)
    {
        // The place is cleared before the sell price is paid and checkFull runs.
        userData.catUserData[place] = 0;
        catXML xml = gameRoot.inst.catXMLDict[id];
        addMoney(xml.sellb, xml.selle);
        playerSound.playSound("recycle");
        UIMain.inst.RecycleEff.SetActive(true);
        userCom.checkFull();
    }

    public void computCat(int lv)
    {
        userCom.computCat(lv);
    }

    public void computBefore()
    {
        userCom.computBefore();
    }

    public void combineCat()
    {
        userCom.checkFull();
    }

    /// <summary>
    /// Follows the boost timers, then lets every place pay what it has earned.
    /// </summary>
    public void getMoney()
    {
        // A changed boost state flags the income for recomputation.
        if (userCom.followTimers())
        {
            UIMain.inst.needComputSec = true;
        }
        for (int i = 0; i < catManager.inst.catList.Count; i++)
        {
            catManager.inst.catList[i].getMoney();
        }
    }

    /// <summary>
    /// Earnings per second of the whole board, with tools, x5 bonus and speed boost.
    /// </summary>
    private STRUBigMoney moneySec()
    {
        STRUBigMoney sum = new STRUBigMoney();
        for (int i = 0; i < userData.catUserData.Count; i++)
        {
            int id = userData.catUserData[i];
            if (id == 0)
            {
                continue;
            }
            catXML xml = gameRoot.inst.catXMLDict[id];
            // For example, getb 6, tool1 1, online5parm 5, longtime 2 and catSpeed 1 give 15,
            // which is (1.5, 1). A larger catSpeed shortens longtime and raises income.
            Fun.addE(sum.b, sum.e, xml.getb * userCom.tool1 * userCom.online5parm / (xml.longtime * userCom.catSpeed), xml.gete, out sum.b, out sum.e);
        }
        return sum;
    }

    public void computMoneySec()
    {
        STRUBigMoney sec = moneySec();
        secMoney = Fun.moneyToABC(sec.b, sec.e) + "/s";
    }

    public void getFreeCat()
    {
        // 45 s into a 60 s cooldown gives 0.75.
        float ratio = (float)(Fun.Now - freeCatTime).TotalSeconds / globalData.freeCatCD;
        UIMain.inst.homeMask(userCom.placeFulled, ratio);
        // While the board is full the timer is not reset, so a free cat comes as soon as a place
        // opens.
        if (ratio >= 1 && !userCom.placeFulled)
        {
            userCom.addFreeCat(userCom.catFreeLevel());
            freeCatTime = Fun.Now;
        }
    }

    /// <summary>
    /// Places one queued free cat per frame while a place is free.
    /// </summary>
    public void putFreeCat()
    {
        // Places at most one queued cat per call.
        if (userCom.freeCats.Count == 0 || userCom.placeFulled)
        {
            return;
        }
        int lv = userCom.freeCats[0];
        userCom.freeCats.RemoveAt(0);
        putCat(lv);
    }

    public void getAdCat()
    {
        // A nonzero adCatId means an offer is still pending, and the cooldown counts from
        // lastADCatTime.
        if (userCom.adCatId != 0 || (Fun.Now - userCom.lastADCatTime).TotalSeconds < globalData.adCatCD)
        {
            return;
        }
        // Starting from 0, the loop ends on the highest id whose buyStat is 1.
        foreach (var kv in userCom.catLevelParma)
        {
            if (kv.Value.buyStat == 1 && kv.Key > userCom.adCatId)
            {
                userCom.adCatId = kv.Key;
            }
        }
        UIMain.inst.shopUI.adCat();
    }

    private float onlineLeft()
    {
        // Goes negative once the box is ready.
        return globalData.onlineCD - (float)(Fun.Now - userCom.lastOnlineFree).TotalSeconds;
    }

    public void onlineReward()
    {
        float left = onlineLeft();
        if (left > 0)
        {
            // The cast truncates, so 90.7 s shows "01:30".
            UIMain.inst.txtOnline.text = Fun.showMS((int)left);
            if (UIMain.inst.boxBone.animation.isPlaying)
            {
                UIMain.inst.boxBone.animation.Stop(null);
            }
        }
        else
        {
            UIMain.inst.txtOnline.text = Language.GetLang(1108);
            if (!UIMain.inst.boxBone.animation.isPlaying)
            {
                // The animation starts only when it is not already playing; -1 is passed as the
                // play-times argument.
                UIMain.inst.boxBone.animation.Play("newAnimation", -1);
            }
        }
    }

    /// <summary>
    /// Tap on the box: when it is ready, one of four rewards at random.
    /// </summary>
    public void onlineGet()
    {
        float left = onlineLeft();
        if (left > 0)
        {
            Fun.Msg(Language.GetLang(1109, Fun.showMS((int)left)));
            return;
        }
        // The timer resets before the reward is drawn.
        userCom.lastOnlineFree = Fun.Now;
        CGuideClip.inst.checkFinish(6);
        // Range(0, 4) excludes 4, so each of the four cases has an equal chance.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                UIMain.inst.onlineget4UI.initGet4UI(userCom.catFreeLevel());
                break;
            case 1:
                UIMain.inst.onlineget5UI.initGet5UI();
                break;
            case 2:
                UIMain.inst.onlinediamondUI.initGetDiamond();
                break;
            default:
                STRUBigMoney sec = moneySec();
                // The level-up reward is 300 seconds of current income.
                Fun.mulE(sec.b, sec.e, 300, out userCom.offMoney.b, out userCom.offMoney.e);
                UIMain.inst.onlinelvupUI.initLvupUI(Fun.moneyToABC(userCom.offMoney.b, userCom.offMoney.e));
                break;
        }
    }

    /// <summary>
    /// Type 2 pays diamonds. Adds catAdSpeedSec seconds of double speed, never more than catAdLong
    /// seconds ahead.
    /// </summary>
    public void adSpeed(int type)
    {
        // Only type 2 charges; if diamonds are short, nothing changes.
        if (type == 2 && !payDiamond(globalData.catAdSpeedDiamond))
        {
            return;
        }
        DateTime now = Fun.Now;
        // Extends from the later of the current end and now. With 100 s left, catAdSpeedSec 300
        // and catAdLong 360, the end would be 400 s ahead and is capped at 360.
        DateTime end = (userData.adSpeedEndTime > now ? userData.adSpeedEndTime : now).AddSeconds(globalData.catAdSpeedSec);
        DateTime max = now.AddSeconds(globalData.catAdLong);
        userData.adSpeedEndTime = end > max ? max : end;
        CGuideClip.inst.checkFinish(5);
        UIMain.inst.addspeedUI.finish();
        UIMain.inst.needComputSec = true;
    }
}
