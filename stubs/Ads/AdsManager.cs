// Stand-in for the ads SDK's AdsManager: no ad service is reached. A rewarded video is available
// unless the environment variable CATS_NO_AD is set; a shown video reports REWARD_OPEN,
// REWARD_COMPLETE and REWARD_CLOSE on the following frames, an interstitial INTERSTITIAL_OPEN and
// INTERSTITIAL_CLOSE. Adjust events are written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    static AdsManager current;
    readonly Queue<string> states = new Queue<string>();
    public event Action<string> onAdsStateChange;

    public string adjust_banner_show = "banner_show";
    public string adjust_interstitial_show = "interstitial_show";
    public string adjust_rewardvideo_show = "rewardvideo_show";
    public string adjust_reward_should_show = "reward_should_show";
    public string Android_Interstitial_ID = "interstitial";

    public static AdsManager instance => current ? current : (current = new GameObject("AdsManager").AddComponent<AdsManager>());

    static bool adsOff => !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CATS_NO_AD"));

    public void LogAdjustEvent(string token) => Debug.Log("[ads] adjust " + token);
    public bool IsAvailableRewardVideo() => !adsOff;
    public bool IsAvailableInterstitial(string id) => !adsOff;

    public void ShowRewardVideo(bool show)
    {
        Debug.Log("[ads] reward video " + (show && !adsOff ? "shown" : "not shown"));
        if (show && !adsOff)
            foreach (string s in new[] { "REWARD_OPEN", "REWARD_COMPLETE", "REWARD_CLOSE" })
                states.Enqueue(s);
    }

    public void ShowInterstitial(string id)
    {
        Debug.Log("[ads] interstitial " + id);
        states.Enqueue("INTERSTITIAL_OPEN");
        states.Enqueue("INTERSTITIAL_CLOSE");
    }

    void Update()
    {
        if (states.Count > 0)
            onAdsStateChange?.Invoke(states.Dequeue());
    }
}
