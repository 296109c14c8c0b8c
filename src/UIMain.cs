/*
 * Central HUD controller reached through the static inst set in Start. InitUserData must run after
 * gameRoot.inst.HeroPlayer exists: it stores the hero, writes initial texts, initializes the shop
 * and speed panels and binds the speed and help buttons, and until then Update does nothing. Each
 * frame Update runs throttled checks: money text at most every 0.2 s, per-second income only on
 * request and at most once a second, a fading full tip, and two countdown icons. Other code pushes
 * values in through setMoneyText, setDiamond, homeMask, showLvUp and showFulltip.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;


public class UIMain : MonoBehaviour
{
	public Text txtMoney;
	public Text txtMoneySec;
    public Text txtDiamond;
    public Text txtOnline;
    public UnityArmatureComponent boxBone;
    public Text txtHowPlay;
    public Text txtAddSpeed;
    public Image speedbutPoint;
    public GameObject flyMoneyDefault;
    public GameObject GetMoneyEff;
    public GameObject RecycleEff;
    public int catHomeIdx=0;
    public Text catHomePrice;
    public GameObject catHome;
    public GameObject catHomeMask;
    public SpriteRenderer catHomeImg;
    public SpriteRenderer catHomeMaskImg;
    public Text catHomeText;
    public SpriteRenderer recycleTip;
    public Text recycleText;
    public GameObject shopAdImg;
    public UIShop shopUI;
    public UIOffget offgetUI;
    public UIOnlineGet4 onlineget4UI;
    public UIOnlineGet5 onlineget5UI;
    public UIOnlineLvup onlinelvupUI;
    public UIOnlineGetDiamond onlinediamondUI;
    public GameObject online5Icon;
    public Text online5TimeOutText;
    public GameObject speed2Icon;
    public Text speed2TimeOutText;

    public UIAddSpeed addspeedUI;
    public UIHowtoplay howtoplayUI;
    public UICatShow catshowUI;
    public GameObject lvupUI;
    public Text lvupLv;
    public Text lvupName;
    public Image lvupImgCat;
    public Button btnSpeed;
    public Button btnHowPlay;
    public GameObject adBlack;
    NetLiving hero;
    static UIMain _instance;
    float lvshowtime = 0f;
    /// <summary>
    /// Mask offset at zero fill; homeMask lerps from here to the origin as the fill rises.
    /// </summary>
    Vector3 catHomeZero = new Vector3(0, 1.65f, 0);
    float moneytimeout = 0f;
    /// <summary>
    /// The two start out unequal, so the first checkMoney pass always writes txtMoney.
    /// </summary>
    string oldMoney = " ";
    string newMoney = string.Empty;
    /// <summary>
    /// Set by callers to request a recomputation of income per second; checkMoneySec clears it
    /// after each one.
    /// </summary>
    public bool needComputSec = false;
    float moneytimeoutSec = 0;
    float tipFreezTime = 0;
    float nowTipAlpha = 1;
    public float tipspeed = 3f;
    public static UIMain inst//用来返回界面管理器
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Start()
    {
        // UIMain.inst stays null until this Start runs.
        inst = this;
    }
    public void InitUserData()
    {
        hero = gameRoot.inst.HeroPlayer;
        recycleText.text = Language.GetLang(1102);
        txtHowPlay.text = Language.GetLang(1104);
        txtAddSpeed.text = Language.GetLang(1105);
        inst.setMoneyText(Fun.moneyToABC(hero.userData.moneyb, hero.userData.moneye));
        inst.setDiamond(hero.userData.diamond.ToString());
        needComputSec = true;

        //初始化所有子UI
        shopUI.initShopUI(hero);
        addspeedUI.initSpeedUI(hero);
        EventTriggerListener.Get(btnSpeed.gameObject).onClick = speedAdClick;
        EventTriggerListener.Get(btnHowPlay.gameObject).onClick = howPlayClick;
    }
    public void howPlayClick(GameObject ob)
    {
        // Each click flips the help panel between open and closed by its current active state.
        if (!howtoplayUI.gameObject.activeSelf)
        {
            howtoplayUI.uiopen();
        }
        else
        {
            howtoplayUI.onClose(null);
        }
    }
    public void speedAdClick(GameObject ob)
    {
        if (!addspeedUI.gameObject.activeSelf)
        {
            addspeedUI.uiopen();
        }
        else
        {
            addspeedUI.onClose(null);
        }
    }
	public void setMoneyText(string m)
	{
        // Only stores the string; checkMoney copies it to txtMoney on its next throttled pass, so
        // several updates within 0.2 s show only the last.
        newMoney = m;
    }
    public void setDiamond(string m)
    {
        txtDiamond.text = m;
    }
    public void disableLvUp()
    {
        // Dismissals within 1 second of showLvUp are ignored; the first half second of that is the
        // coroutine's delay before the popup appears.
        if(Time.time<lvshowtime)
        {
            return;
        }
        lvupUI.SetActive(false);
        CGuideClip.inst.checkFinish(13);
    }
    public void showLvUp()
    {
        lvshowtime = Time.time + 1;
        StartCoroutine(lvupDo());
    }
    System.Collections.IEnumerator lvupDo()
    {
        // maxLv is read after the wait, so a level change during the delay shows the newer level.
        yield return new WaitForSeconds(0.5f);
        lvupLv.text = string.Format("LV:{0}", hero.userData.maxLv.ToString());
        // catXMLDict is indexed by level here, so maxLv must be one of its keys.
        catXML xml = gameRoot.inst.catXMLDict[hero.userData.maxLv];
        lvupName.text = xml.name;
        string imgPath = string.Format("images/cats/Icon_{0}", hero.userData.maxLv);
        Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;

        lvupImgCat.sprite = sp;
        lvupUI.SetActive(true);
    }
    public void homeMask(bool fulled, float parm)
    {
        // The text is truncated and capped, e.g. parm 0.456 shows 45% and parm 1.2 shows 100%,
        // while the Lerp gets the raw parm.
        int pt = (int)(parm * 100);
        if (pt > 100)
        {
            pt = 100;
        }
        if (fulled)
        {
            catHomeText.text = Language.GetLang(1101);
        }
        else
        {
            catHomeText.text = string.Format("{0}%", pt.ToString());
        }
        // Vector3.Lerp clamps t to 0..1: parm 0 leaves the mask at y 1.65, parm 0.5 puts it at y
        // 0.825, and 1 or more at the origin.
        catHomeMask.transform.localPosition = Vector3.Lerp(catHomeZero, Vector3.zero, parm);
    }
    void checkMoney()
    {
        if (Time.time < moneytimeout)
        {
            return;
        }
        moneytimeout = Time.time + 0.2f;
        // Skips the text assignment when nothing changed since the last pass.
        if (oldMoney == newMoney)
        {
            return;
        }
        oldMoney = newMoney;
        txtMoney.text = oldMoney;
    }
    void checkMoneySec()
    {
        if (!needComputSec)
        {
            return;
        }
        if (Time.time < moneytimeoutSec)
        {
            return;
        }
        moneytimeoutSec = Time.time + 1;
        // Requests made inside the 1 s window wait until it passes; after each recomputation a new
        // request is needed.
        needComputSec = false;
        hero.computMoneySec();
        txtMoneySec.text = hero.secMoney;
    }
    public void showFulltip()
    {
        // Resets to full opacity and holds it for 1.8 s before checkfullTip starts fading.
        tipFreezTime = Time.time + 1.8f;
        nowTipAlpha = 1;
        Color cl = recycleTip.color;
        cl.a = nowTipAlpha;
        recycleTip.color = cl;
        cl = recycleText.color;
        cl.a = nowTipAlpha;
        recycleText.color = cl;
        if (!recycleTip.gameObject.activeSelf)
        {
            recycleTip.gameObject.SetActive(true);
        }
    }
    void checkfullTip()
    {
        // Already faded out, so nothing happens until showFulltip resets the alpha.
        if(nowTipAlpha<0.001f)
        {
            return;
        }
        if (Time.time < tipFreezTime)
        {
            return;
        }
        // Each frame alpha moves deltaTime*tipspeed of the way to 0, e.g. at 60 fps with tipspeed
        // 3 it keeps 95% per frame, and it snaps to 0 below 0.001.
        nowTipAlpha = Mathf.Lerp(nowTipAlpha, 0, Time.deltaTime* tipspeed);
        if(nowTipAlpha<0.001f)
        {
            nowTipAlpha = 0;
            if (recycleTip.gameObject.activeSelf)
            {
                recycleTip.gameObject.SetActive(false);
            }
        }
        Color cl = recycleTip.color;
        cl.a = nowTipAlpha;
        recycleTip.color = cl;
        cl = recycleText.color;
        cl.a = nowTipAlpha;
        recycleText.color = cl;
    }
    void checkX5Icon()
    {
        // A negative remaining time hides the icon; otherwise the time is shown through
        // Fun.showMS, truncated to whole seconds.
        float last = hero.userCom.get5Have();
        if (last < 0)
        {
            if (online5Icon.activeSelf)
            {
                online5Icon.SetActive(false);
            }
            return;
        }
        if (!online5Icon.activeSelf)
        {
            online5Icon.SetActive(true);
        }
        string txt = Fun.showMS((int)last);
        online5TimeOutText.text = txt;
    }
    void checkSpeed2Icon()
    {
        float last = hero.userData.getSpeed2Have();
        if (last < 0)
        {
            if (speed2Icon.activeSelf)
            {
                speed2Icon.SetActive(false);
            }
            return;
        }
        if (!speed2Icon.activeSelf)
        {
            speed2Icon.SetActive(true);
        }
        string txt = Fun.showMS((int)last);
        speed2TimeOutText.text = txt;
        // The point stays hidden while the remaining time exceeds catAdLong minus catAdSpeedSec
        // and shows once it drops to that or below.
        if (last > globalData.catAdLong - globalData.catAdSpeedSec)
        {
            if (speedbutPoint.gameObject.activeSelf)
            {
                speedbutPoint.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!speedbutPoint.gameObject.activeSelf)
            {
                speedbutPoint.gameObject.SetActive(true);
            }
        }
    }
    void Update()
    {
        // Waits for InitUserData, since every check below reads hero.
        if (hero == null)
        {
            return;
        }
        this.checkMoney();
        this.checkMoneySec();
        this.checkfullTip();
        this.checkX5Icon();
        this.checkSpeed2Icon();
    }
}
