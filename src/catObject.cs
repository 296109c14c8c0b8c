/*
 * One grid slot's cat, where id 0 means the slot is empty. catAlpha is a faded copy that stays in
 * place, and catMove is the copy that animates. catManager calls upLvMovie, moneyMovie and
 * getCatMovie every frame. These are small state machines started by changeCat, getMoney and
 * putPlace. getMoney pays out once for each whole production cycle that has elapsed since
 * moneyTime.
 */
using System;
using UnityEngine;

public class catObject : MonoBehaviour
{
    public Transform catAlpha;
    public SpriteRenderer catAlphaRender;

    public Transform catMove;
    public SpriteRenderer catMoveRender;

    public Transform catSphere;
    public SpriteRenderer catSphereRender;
    
    public Transform catQuan;
    public UnityEngine.UI.Text catLv;

    public GameObject catSpeed2Obj;

    /// <summary>
    /// 0 means idle, 1 means sliding apart and 2 means sliding back during a level-up.
    /// </summary>
    private int movieStat = 0;

    public int place;
	public int id;
    /// <summary>
    /// Target id of a pending level-up. It differs from id only while upLvMovie is running.
    /// </summary>
    private int changeid;

    private bool changing = false;

    /// <summary>
    /// Current horizontal offset: catMove moves left by this amount and catAlpha moves right.
    /// </summary>
    private float tmpPos = 0;

    /// <summary>
    /// Start of the current, unpaid production cycle.
    /// </summary>
    public DateTime moneyTime;
    
    private Color colorWhite = Color.white;
    private Color colorWhiteAlpha = new Color(1,1,1,0.25f);
    private Vector3 lvupEffectPos = new Vector3(0, 0, -0.1f);
    /// <summary>
    /// Rest position of catMove; the fly-in ends here and resetPlace returns to it.
    /// </summary>
    private Vector3 catZeroPos = new Vector3(0, 0.55f, -0.1f);

    private float moviePosMoveUnit = 0.55f;

    private float movieSpeed = 25f;
    private float placeMovieSpeed = 10f;


    private float mmsSize = 1f;
    private float mmsSizeMax = 1.2f;

    /// <summary>
    /// 1 while the cat is flying in from the home button.
    /// </summary>
    private int placeMovie = 0;
    private Vector3 tmpPlaceMovieAt;

    /// <summary>
    /// 0 means idle, 1 means growing, 2 means shrinking and 3 means snap back to scale 1.
    /// </summary>
    private int moneyMovieShowStat = 0;
	
    public void initCat(int _id)
    {
        // Staggers the first payout by 0.1 to 1 second, so slots initialised in the same frame
        // fall due at different times.
        moneyTime = Fun.Now.AddSeconds(UnityEngine.Random.Range(0.1f, 1f));

        id = _id;
        if (id == 0)
        {
            if (catQuan.gameObject.activeSelf)
            {
                catQuan.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!catQuan.gameObject.activeSelf)
            {
                catQuan.gameObject.SetActive(true);
            }
        }
        catLv.text = id.ToString();
        // Setting changeid equal to id ends any pending level-up animation.
        changeid = id;
        changeCat();
    }

    public void changeCat(int _id)
    {
        // Only sets the target. id and the sprite keep their old values until upLvMovie completes.
        changeid = _id;
        movieStat = 1;
    }

    public void putPlace(int _id)
    {
        initCat(_id);
        placeMovie = 1;
        catAlphaRender.enabled = false;

        // Starts catMove at the home button's world position but keeps its own z.
        Vector3 vecTmp = UIMain.inst.catHome.transform.position;
        vecTmp.z = catMove.position.z;
        catMove.transform.position = vecTmp;

        tmpPlaceMovieAt = this.catMove.transform.localPosition;
        // The flight uses z -1 until it snaps to catZeroPos.
        tmpPlaceMovieAt.z = -1;

    }
    
    private void changeCat()
    {
        // Empty slots hide both sprites and load nothing.
        if (id == 0)
        {
            catAlphaRender.enabled = false;
            catMoveRender.enabled = false;
            return;
        }

        string url = string.Format("images/cats/Icon_{0}", id);
        Sprite spptmp = (Sprite)Resources.Load(url, typeof(Sprite));

        catAlphaRender.sprite = spptmp;
        catMoveRender.sprite = spptmp;

        catAlphaRender.enabled = true;
        catMoveRender.enabled = true;
    }

    public void resetPlace()
    {
        placeMovie = 0;
        catMove.localPosition = catZeroPos;
    }

    public void showSphere(bool show)
    {
        catSphereRender.enabled = show;
    }

    public void speed2Buff(bool show)
    {
        if (show == true && id > 0)
        {
            if (!catSpeed2Obj.activeSelf)
            {
                catSpeed2Obj.SetActive(true);
            }
        }
        else
        {
            if (catSpeed2Obj.activeSelf)
            {
                catSpeed2Obj.SetActive(false);
            }
        }
    }

    public void getCatMovie()
    {
        if(placeMovie != 1)
        {
            return;
        }

        bool cOk = false;

        // Eases toward the rest position by deltaTime times 10 of the remaining distance. At 60
        // fps that is about one sixth each frame. The flight ends once it is within 0.01.
        tmpPlaceMovieAt = Vector3.Lerp(tmpPlaceMovieAt, catZeroPos, Time.deltaTime * placeMovieSpeed);
        float mve = (tmpPlaceMovieAt - catZeroPos).magnitude;
        if(mve < 0.01f)
        {
            cOk = true;
            tmpPlaceMovieAt = catZeroPos;
        }
        catMove.localPosition = tmpPlaceMovieAt;

        if (cOk == true)
        {
            placeMovie = 0;
            catAlphaRender.enabled = true;
        }
    }

    public void upLvMovie()
    {
        if(changeid == id)
        {
            return;
        }

        //第一次闪光
        if(!changing)
        {
            // The first frame after a target is set only switches catAlpha to full opacity. The
            // slide starts on the next frame.
            changing = true;
            catAlphaRender.color = colorWhite;
        }
        else
        {
            bool cOk = false;
            if (movieStat == 1)
            {
                // With speed 25 at 60 fps each step covers about 0.42 of the remaining gap toward
                // 0.55.
                tmpPos = Mathf.Lerp(tmpPos, moviePosMoveUnit, Time.deltaTime * movieSpeed);

                if(moviePosMoveUnit - tmpPos < 0.001f)
                {
                    movieStat = 2;
                }
            }
            else
            {
                tmpPos = Mathf.Lerp(tmpPos, 0, Time.deltaTime * movieSpeed);
                if (tmpPos < 0.001f)
                {
                    cOk = true;
                }
            }

            Vector3 vecTmp;
            vecTmp = catMove.localPosition;
            vecTmp.x = -tmpPos;
            catMove.localPosition = vecTmp;
            vecTmp = catAlpha.localPosition;
            vecTmp.x = tmpPos;
            catAlpha.localPosition = vecTmp;

            if(cOk)
            {
                //结束
                movieStat = 0;
                changing = false;


                //创建闪光特效对象
                UnityEngine.Object prefab = PrefabList.inst.catLvup;
                // ResGID is set to the prefab's instance ID, the same key CreateGameObject uses
                // for its pool.
                GameObject instance = CEffectPools.Instance.CreateGameObject(prefab);
                instance.transform.SetParent(catAlpha.transform, false);
                instance.transform.localPosition = lvupEffectPos;
                EffectAutoDestroy temp = instance.AddComponent<EffectAutoDestroy>();
                temp.PutInPools = true;
                temp.ResGID = prefab.GetInstanceID();


                // initCat sets changeid back equal to id, so the animation stops here. catAlpha
                // then returns to 25% opacity.
                initCat(changeid);
                catAlphaRender.color = colorWhiteAlpha;
            }
        }
    }

    public void getMoney()
    {
        if(id == 0)
        {
            return;
        }

        TimeSpan ts = (Fun.Now - moneyTime);
        
        // The cast truncates the elapsed time to whole seconds.
        float cd = (int)ts.TotalSeconds;

        catXML xmlTmp = gameRoot.inst.catXMLDict[id];
        // One cycle lasts longtime times catSpeed. For example, longtime 5, catSpeed 1 and 12
        // elapsed seconds give a count of 2.
        int count = (int)(cd / (xmlTmp.longtime * gameRoot.inst.HeroPlayer.userCom.catSpeed));

        // At most 1000 cycles are paid per call. moneyTime advances only by the cycles paid, so
        // any excess stays for later calls.
        if(count > 1000)
        {
            count = 1000;
        }

        if (count > 0)
        {
            // Advances by whole cycles only. In the example above moneyTime moves 10 seconds, and
            // the remaining 2 seconds count toward the next cycle.
            moneyTime = moneyTime.AddSeconds(count * xmlTmp.longtime * gameRoot.inst.HeroPlayer.userCom.catSpeed);

            moneyMovieShowStat = 1;

            float fMoney; int iStr;
            //直接主角处理收益系数
            Fun.checkE(xmlTmp.getb * count * gameRoot.inst.HeroPlayer.userCom.tool1 * gameRoot.inst.HeroPlayer.userCom.online5parm, xmlTmp.gete, out fMoney, out iStr);

            string strMoney = Fun.moneyToABC(fMoney, iStr);

            gameRoot.inst.HeroPlayer.playerSound.playSound("money");
            gameRoot.inst.HeroPlayer.addMoney(fMoney, iStr);

            //创造飞字
            getMoneyTextShow(strMoney);
        }
    }

    private void getMoneyTextShow(string mm)
    {
        // The floating text is a pooled copy of flyMoneyDefault, placed under the same parent.
        GameObject gm = CEffectPools.Instance.CreateGameObject(UIMain.inst.flyMoneyDefault);
        gm.transform.parent = UIMain.inst.flyMoneyDefault.transform.parent;
        gm.transform.localScale = Vector3.one;

        flyMoney tmp = gm.GetComponent<flyMoney>();
        tmp.StartFly(mm, this.gameObject.transform.position);
    }

    public void moneyMovie()
    {
        if(moneyMovieShowStat == 0)
        {
            return;
        }

        if(moneyMovieShowStat == 1)
        {
            // Grows catMove to 1.2 times its scale and back to 1 after each payout.
            mmsSize = Mathf.Lerp(mmsSize, mmsSizeMax, Time.deltaTime * movieSpeed);
            if(mmsSizeMax - mmsSize < 0.001f)
            {
                moneyMovieShowStat = 2;
            }
        }
        else
        {
            mmsSize = Mathf.Lerp(mmsSize, 1, Time.deltaTime * movieSpeed);
            if(mmsSize - 1 < 0.001f)
            {
                moneyMovieShowStat = 3;
            }
        }

        // State 3 resets the scale and ends the animation in the same frame.
        if(moneyMovieShowStat == 3)
        {
            //归位
            mmsSize = 1f;
            moneyMovieShowStat = 0;
        }

        Vector3 vecTmp = catMove.localScale;
        vecTmp.x = mmsSize;
        vecTmp.y = mmsSize;
        catMove.localScale = vecTmp;
    }
}
