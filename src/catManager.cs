/*
 * Builds the grid of cat slots and applies player actions to it. initCatManager must run before
 * the first Update, because Update reads hero. initCats clones a template into globalData.MaxPlace
 * slots and pads the saved catUserData with 0, which means empty. catToCat handles a drag between
 * slots: dropping out, swapping or merging. Both the slot objects and catUserData are updated.
 * Update drives each slot's animations and polls the hero's timers every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velriria;

public class catManager : MonoBehaviour
{
    private GameObject catRoot;
    private GameObject catDefaultObject;

    public List<catObject> catList = new List<catObject>();

    private static catManager _instance;
    public static catManager inst { get { return _instance; } set { _instance = value; } }

    private NetLiving hero;

    void Start()
    {

    }

    public void initCatManager()
    {
        inst = this;
        hero = gameRoot.inst.HeroPlayer;
        initCats();
        initCatHome();
    }

    private void initCatHome()
    {
        // The home button shows the cat level given by catFreeLevel. It is reloaded only when that
        // level changes.
        int maxLv = hero.userCom.catFreeLevel();
        if (maxLv == UIMain.inst.catHomeIdx)
        {
            return;
        }
        UIMain.inst.catHomeIdx = maxLv;
        string url = string.Format("images/cats/Icon_{0}", maxLv);
        Sprite spptmp = (Sprite)Resources.Load(url, typeof(Sprite));
        UIMain.inst.catHomeImg.sprite = spptmp;
        UIMain.inst.catHomeMaskImg.sprite = spptmp;

        refreshCatHomePrice(maxLv);
    }

    public void refreshCatHomePrice(int idx)
    {
        // Calls for any level other than the one shown on the home button are ignored.
        if (UIMain.inst.catHomeIdx != idx)
        {
            return;
        }

        float bb; int ee;
        BE catLvParma = hero.userCom.catLevelParma[idx];
        // Price equals catLvParma.b times tool2, normalised by checkE into mantissa and exponent
        // form.
        Fun.checkE(catLvParma.b * hero.userCom.tool2, catLvParma.e, out bb, out ee);
        UIMain.inst.catHomePrice.text = Fun.moneyToABC(bb, ee);
    }


    public Vector3 getCatPos(int number)
    {
        // Slot position relative to catRoot's parent: the slot's local offset plus catRoot's local
        // position.
        return catList[number].transform.localPosition + catList[number].transform.parent.localPosition;
    }

    public catObject getCat(int number)
    {
        return catList[number];
    }

    private void initCats()
    {
        // GameObject.Find returns only active objects, so the template is found only while it is
        // still active. It is hidden at the end of this method.
        catRoot = GameObject.Find("background/cats");
        catDefaultObject = GameObject.Find("background/cats/cat");

        //下面是生成
        Vector3 posTmp;
        posTmp = new Vector3();
        {
            int line;
            int x;
            for(int i = 0; i < globalData.MaxPlace; i++)
            {
                x = i % globalData.LineNumber;
                line = i / globalData.LineNumber;

                posTmp.x = x * globalData.PixelH;
                posTmp.y = -line * globalData.PixelV;

                GameObject catTmp = GameObject.Instantiate(catDefaultObject, catRoot.transform);
                catTmp.transform.localPosition = posTmp;
                catTmp.name = "cat_" + i;
                catObject com = catTmp.GetComponent<catObject>();

                // Pads a shorter save with empty slots so that index i is valid below.
                if (i >= hero.userData.catUserData.Count)
                {
                    hero.userData.catUserData.Add(0);
                }

                com.place = i;
                com.initCat(hero.userData.catUserData[i]);
                catList.Add(com);
            }
        }
        catDefaultObject.SetActive(false);
    }


    /// <summary>
    /// 猫和猫界面调换
    /// </summary>
    public void catToCat(int pA, int pB)
    {
        if (pA == pB)
        {
            return;
        }
        // A negative pA means the cat was dragged out of the grid. A pA beyond the grid is
        // ignored.
        if (pA >= globalData.MaxPlace)
        {
            return;
        }

        NetLiving hero = gameRoot.inst.HeroPlayer;
        //扔出界面
        if (pA < 0)
        {
            // Empties slot pB and reports the removed id to hero.dropCat.
            int idTmp = catList[pB].id;
            catList[pB].initCat(0);
            hero.dropCat(pB, idTmp);

            UIMain.inst.needComputSec = true;
            return;
        }

        catObject info1 = catList[pA];
        catObject info2 = catList[pB];
        int id1 = info1.id;
        int id2 = info2.id;


        // Different ids simply trade places, so dragging onto an empty slot (id 0) moves the cat.
        if (id1 != id2)
        {
            catList[pA].initCat(id2);
            catList[pB].initCat(id1);

            hero.userData.catUserData[pA] = id2;
            hero.userData.catUserData[pB] = id1;
            hero.playerSound.playSound("putcat");
        }
        else
        {
            // Equal ids merge into the next level, unless they are already at MaxLevel.
            if (id1 >= globalData.MaxLevel)
            {
                Fun.Msg(Language.GetLang(1122));
                return;
            }

            // Slot pB empties at once. Slot pA only starts its level-up animation and takes the
            // new id when upLvMovie finishes. The saved data below is updated immediately.
            catList[pB].initCat(0);
            int tmpLv = id1 + 1;
            catList[pA].changeCat(tmpLv);

            //存到对象里
            hero.userData.catUserData[pA] = tmpLv;
            hero.userData.catUserData[pB] = 0;

            // A first cat of a new highest level recomputes the hero's stats and updates the home
            // button.
            if (tmpLv > hero.userData.maxLv)
            {
                hero.userData.maxLv = tmpLv;
                hero.computCat(tmpLv);
                hero.computBefore();
                initCatHome();

                UIMain.inst.showLvUp();
                hero.playerSound.playSound("lvup");

                //talkingdata记录玩家等级
                TalkingData.SetLevel(tmpLv);
            }
            else
            {
                hero.playerSound.playSound("2to1");
            }
            //这里是合并cat的触发地方！！
            hero.combineCat();

            //检查引导
            CGuideClip.inst.checkFinish(1);
            // Merges, drops and placements set this flag for UIMain to pick up.
            UIMain.inst.needComputSec = true;
        }
    }

    public void GetNewCat(int idx, int place)
    {
        // putPlace sets the id and starts the fly-in from the home button.
        catList[place].putPlace(idx);
        hero.playerSound.playSound("putcat");

        UIMain.inst.needComputSec = true;
    }


    /// <summary>
    /// 显示球
    /// </summary>
    /// <param name="place">操作的格子</param>
    /// <param name="sameid">操作的猫种类</param>
    /// <param name="show">是否显示</param>
    public void showSphere(int place, int sameid, bool show = true)
    {
        // Highlights every other slot holding sameid, for example the possible merge targets of a
        // dragged cat.
        for (int i = 0; i < globalData.MaxPlace; i++)
        {
            if (i == place)
            {
                continue;
            }
            int tmpid = hero.userData.catUserData[i];
            if (sameid == tmpid)
            {
                catList[i].showSphere(show);
            }
        }
    }

    void Update()
    {
        // The speed boost is active while getSpeed2Have is above 0; each slot shows its marker
        // only if it holds a cat.
        bool speed2Up = (hero.userData.getSpeed2Have() > 0) ? true : false;

        for(int i = 0; i < catList.Count; i++)
        {
            catList[i].upLvMovie();
            catList[i].moneyMovie();
            catList[i].getCatMovie();
            //加速buff状态
            catList[i].speed2Buff(speed2Up);
        }

        //检查一波离线增加收益
        hero.getMoney();

        //检查一波免费猫
        hero.getFreeCat();

        //看视频猫
        hero.getAdCat();

        //ad离线
        hero.onlineReward();

        //放自由猫
        hero.putFreeCat();
    }
}
