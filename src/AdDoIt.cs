/*
 * Requests rewarded videos and interstitials from AdsManager and sends the result back to the UI
 * panel that asked for it. A caller passes a reward kind to reward(), which stores it in
 * rewardType. AdsManager then reports progress as strings to Instance_OnAdsStateChange: a
 * completed video leads to rewardFinish, and a closed video leads to rewardFailed. Both dispatch
 * on rewardType and reset it to -1. If no video is ready, reward shows the adBlack overlay and
 * Update retries once after 8 seconds. Analytics ids are rewardType times 100 plus a stage digit.
 */
using UnityEngine;
using Velriria;
using UnityEngine.UI;

public class AdDoIt : MonoBehaviour {

    /// <summary>
    /// Holds the kind of the pending reward, or -1 when none is pending; reward sets it, and
    /// rewardFinish and rewardFailed clear it.
    /// </summary>
    int rewardType = -1;

	void Start () { 
		// Subscribing in Start requires AdsManager.instance to exist before this component starts.
		AdsManager.instance.onAdsStateChange += Instance_OnAdsStateChange;
	}

    /// <summary>
    /// Counts calls to AddInterstitialNum. It is reset only when an interstitial is triggered.
    /// </summary>
    private int _interstitialNum = 0;
    /// <summary>
    /// Set true on REWARD_LOADED and false whenever a reward attempt finds no video available.
    /// </summary>
    public bool haveAd = false;
    
    public void AddInterstitialNum()
    {
        // The count rises before the newbie, level and editor gates are checked. Calls made while
        // gated still accumulate: if the count has reached 5 by then, the first ungated call makes
        // it 6 and shows an interstitial at once.
        _interstitialNum++;

        if (gameRoot.inst.HeroPlayer.userData.newbie != -1)
        {
            return;
        }

        if (gameRoot.inst.HeroPlayer.userData.maxLv < 10)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        // Every third counted call shows an interstitial, if one is available.
        if (_interstitialNum >= 3)
        {
            _interstitialNum = 0;
            ShowInterstitial();
        }
    }
    /// <summary>
    /// Time at which the overlay was shown; Update waits 8 seconds from this value before retrying.
    /// </summary>
    float blackTime = -1.0f;
    bool needReplay = false;
    /// <summary>
    /// reward ignores further calls until Time.time passes this value, which it sets 1 second
    /// ahead.
    /// </summary>
    float clickTimeOut = 0;
    
    void Instance_OnAdsStateChange(string state)
	{
        if (state == "BANNER_SHOW") 
		{
			Debug.Log("AdsState.BANNER_SHOW");
			AdsManager.instance.LogAdjustEvent(AdsManager.instance.adjust_banner_show);
		}
		if (state == "BANNER_HIDE")
		{
			Debug.Log("AdsState.BANNER_HIDE");
		}
		if (state == "BANNER_CLICK")
		{
			Debug.Log("AdsState.BANNER_CLICK");
		}
		if (state == "INTERSTITIAL_LOADED")
		{
			Debug.Log("AdsState.INTERSTITIAL_LOADED");
		}
		if (state == "INTERSTITIAL_OPEN")
		{
			Debug.Log("AdsState.INTERSTITIAL_OPEN");
		}
		if (state == "INTERSTITIAL_CLOSE")
		{
			Debug.Log ("AdsState.INTERSTITIAL_CLOSE");
		}
		if (state == "SHARE_INTERSTITIAL_LOADED")
		{
			Debug.Log("AdsState.SHARE_INTERSTITIAL_LOADED");
		}
		if (state == "SHARE_INTERSTITIAL_OPEN")
		{
			Debug.Log("AdsState.SHARE_INTERSTITIAL_OPEN");
		}
		if (state == "SHARE_INTERSTITIAL_CLOSE")
		{
			Debug.Log("AdsState.SHARE_INTERSTITIAL_CLOSE");
			AdsManager.instance.LogAdjustEvent(AdsManager.instance.adjust_interstitial_show);
		}
		if (state == "REWARD_LOADED")
		{
			Debug.Log("AdsState.REWARD_LOADED");

            haveAd = true;
		}
		if (state == "REWARD_OPEN")
		{
			Debug.LogError("AdsState.REWARD_OPEN");
		}
		if (state == "REWARD_COMPLETE") 
		{
			Debug.Log ("AdsState.奖励用户");
            AdsManager.instance.LogAdjustEvent(AdsManager.instance.adjust_rewardvideo_show);

            // The stage-2 analytics id is sent inside rewardFinish.
            rewardFinish();
        }
		if (state == "REWARD_CLOSE") 
		{
			Debug.Log ("AdsState.REWARD_CLOSE");
            // Stage 3 marks a close. Because REWARD_CLOSE also arrives after a completed video,
            // rewardType may already be -1 here, set by rewardFinish.
            string showAdId = (rewardType * 100 + 3).ToString();
            TalkingData.OnCustomEvent(showAdId, "ad", "-1");
            rewardFailed(-1);
		}
	}
	public void rewardFinish()
	{
        Debug.Log("奖励类型:"+ rewardType);
        switch (rewardType)
        {
            case AdType.getOff:
                UIMain.inst.offgetUI.rewardFinish();
                break;
            case AdType.getFreeCatPit:
                UIMain.inst.onlineget4UI.rewardFinish();
                break;
            case AdType.speedUpCatPit:
                UIMain.inst.onlineget5UI.rewardFinish();
                break;
            case AdType.addSpeed:
                UIMain.inst.addspeedUI.rewardFinish();
                break;
            case AdType.get5x:
                UIMain.inst.shopUI.rewardFinish();
                break;
            case AdType.getDiamond:
                UIMain.inst.onlinediamondUI.rewardFinish();
                break;
        }
        // For example, rewardType 4 gives the id "402". Stage 1 is show, 2 is finish and 3 is
        // close.
        string showAdId = (rewardType * 100 + 2).ToString();
        TalkingData.OnCustomEvent(showAdId, "ad", "9");
        rewardType = -1;
	}

    public void rewardFailed(int failType)
    {
        switch (rewardType)
        {
            case AdType.getOff:
                UIMain.inst.offgetUI.rewardFailed();
                break;
            case AdType.getFreeCatPit:
                UIMain.inst.onlineget4UI.rewardFailed();
                break;
            case AdType.speedUpCatPit:
                UIMain.inst.onlineget5UI.rewardFailed();
                break;
            case AdType.addSpeed:
                UIMain.inst.addspeedUI.rewardFailed();
                break;
            case AdType.get5x:
                UIMain.inst.shopUI.rewardFailed();
                break;
            case AdType.getDiamond:
                UIMain.inst.onlinediamondUI.rewardFailed();
                break;
        }
        rewardType = -1;
    }

    public bool reward(int reward_type)
	{
        // A second tap within 1 second returns false without touching rewardType.
        if (clickTimeOut > Time.time)
        {
            return false;
        }
        // rewardType is overwritten before availability is checked, so a pending retry in Update
        // will use this newer kind.
        clickTimeOut = Time.time + 1;
        rewardType = reward_type;

        Debug.Log("开始reward");

        AdsManager.instance.LogAdjustEvent(AdsManager.instance.adjust_reward_should_show);
        if (AdsManager.instance.IsAvailableRewardVideo())
		{
			AdsManager.instance.ShowRewardVideo(true);
            // A retry still waiting from an earlier failed call is dropped with its overlay.
            needReplay = false;
            UIMain.inst.adBlack.SetActive(false);

            string showAdId = (rewardType * 100+1).ToString();
            TalkingData.OnCustomEvent(showAdId, "ad", "1");
            return true;
        }
        // No video is ready: record the time and raise the overlay, and Update decides the outcome
        // 8 seconds later.
        haveAd = false;
        blackTime = Time.time;
        needReplay = true;
        if (UIMain.inst.adBlack.activeSelf == false)
        {
            UIMain.inst.adBlack.SetActive(true);
        }

        return false;
    }

    void Update()
    {
        if (needReplay == false)
        {
            return;
        }

        // For example, with blackTime 100 the retry runs on the first frame where Time.time is 108
        // or more.
        if (Time.time - blackTime < 8)
        {
            return;
        }
        // Cleared first, so the retry runs only once whatever its outcome.
        needReplay = false;

        if (UIMain.inst.adBlack.activeSelf == true)
        {
            UIMain.inst.adBlack.SetActive(false);
        }

        AdsManager.instance.LogAdjustEvent(AdsManager.instance.adjust_reward_should_show);
        if (AdsManager.instance.IsAvailableRewardVideo())
        {
            AdsManager.instance.ShowRewardVideo(true);
            string showAdId = (rewardType * 100 + 1).ToString();
            TalkingData.OnCustomEvent(showAdId, "ad", "2");
        }
        else
        {
            // Still no video: log stage 1 with "0", tell the panel it failed, and show message
            // 1121.
            haveAd = false;
            AdsManager.instance.ShowRewardVideo(false);
            string showAdId = (rewardType * 100 + 1).ToString();
            TalkingData.OnCustomEvent(showAdId, "ad", "0");

            rewardFailed(0);

            Fun.Msg(Language.GetLang(1121));
        }
    }

    //全屏视频
    public void ShowInterstitial()
	{
		// Only the Android interstitial id is checked and shown; nothing happens when it is not
		// available.
		if (AdsManager.instance.IsAvailableInterstitial(AdsManager.instance.Android_Interstitial_ID))
		{
			AdsManager.instance.ShowInterstitial(AdsManager.instance.Android_Interstitial_ID);
		}
	}
}
