/*
 * Drives the speed-up panel: Start wires the close, ad and diamond buttons and fills the localized
 * texts, and initSpeedUI must supply the NetLiving before Update runs because Update reads it
 * every pass. The two get handlers end in hero.adSpeed with 1 or 2, the ad path only after a
 * matching rewardFinish. Update refreshes a countdown text and a bar width from the hero's
 * adSpeedEndTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAddSpeed : MonoBehaviour
{
    public Button closeButton;
    public Button adButton;
    public Button diamondButton;
    public Text titleText;
    public Text textadButton;
    public Text textdiamondButton;
    public Text desc;
    public Text textTime;
    public Image img_di;
    public Image img_prog;
    NetLiving hero;
    public UIOnlineEffect eff;
    bool show = false;
    float timeoutshow = 0f;
    /// <summary>
    /// Full bar width, captured in Start from img_di's width and used to scale img_prog.
    /// </summary>
    float maxlen = 1f;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(adButton.gameObject).onClick = onGet1;
        EventTriggerListener.Get(diamondButton.gameObject).onClick = onGet2;

        titleText.text = Language.GetLang(1401);
        desc.text = Language.GetLang(1402);
        textadButton.text = Language.GetLang(1403);
        textdiamondButton.text = globalData.catAdSpeedDiamond.ToString();
        maxlen = img_di.rectTransform.sizeDelta.x;
    }
    public void initSpeedUI(NetLiving _hero)
    {
        hero = _hero;
    }
    public void uiopen()
    {
        CGuideClip.inst.checkFinish(4);
        this.gameObject.SetActive(true);
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }

    void onGet1(GameObject obj)
    {
        // When newbie isn't -1, or when running in the Windows editor, the reward is granted at
        // once and ad.reward is never called.
        if (gameRoot.inst.HeroPlayer.userData.newbie != -1 || Application.platform == RuntimePlatform.WindowsEditor)
        {
            show = true;
            rewardFinish();
            return;
        }
        gameRoot.inst.HeroPlayer.ad.reward(AdType.addSpeed);
        show = true;
    }
    public void rewardFinish()
    {
        // A rewardFinish with no pending request from onGet1 does nothing, and clearing show means
        // a second call can't grant again.
        if (!show)
        {
            return;
        }
        show = false;
        hero.adSpeed(1);
    }
    public void rewardFailed()
    {

    }
    void onGet2(GameObject obj)
    {
        hero.adSpeed(2);
    }
    public void finish()
    {
        eff.showAdEff(AdType.addSpeed);
    }
    public void onClose(GameObject obj)
    {
        this.gameObject.SetActive(false);
        CGuideClip.inst.checkFinish(12);
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
    }
    // Update is called once per frame
    void Update()
    {
        // Throttles the refresh to at most once per 0.1 seconds of game time.
        if (Time.time < timeoutshow)
        {
            return;
        }
        timeoutshow = Time.time + 0.1f;
        int sec = 0;
        // Once the end time has passed, sec stays 0, so the text shows zero and the bar width
        // becomes 0.
        if (Fun.Now < hero.userData.adSpeedEndTime)
        {
            sec = (int)((hero.userData.adSpeedEndTime - Fun.Now).TotalSeconds);
        }
        string txt = Fun.showMS(sec);
        textTime.text = txt;

        Vector2 size = img_prog.rectTransform.sizeDelta;
        // The bar width is the remaining seconds divided by globalData.catAdLong, scaled by
        // maxlen.
        size.x = sec / globalData.catAdLong * maxlen;
        img_prog.rectTransform.sizeDelta = size;
    }
}
