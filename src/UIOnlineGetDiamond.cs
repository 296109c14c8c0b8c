/*
 * Popup offering the getDiamond reward. initGetDiamond shows it with the open sound. onGet grants
 * at once when newbie isn't -1 or in the Windows editor, and otherwise calls ad.reward and marks a
 * pending request. rewardFinish consumes that flag to call userCom.getDiamond, close and show the
 * effect overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineGetDiamond : MonoBehaviour
{
    public Button closeButton;
    public Button getButton;
    public Text butText;
    public Text butReadme;
    public UIOnlineEffect eff;
    bool show = false;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(getButton.gameObject).onClick = onGet;
        butText.text = Language.GetLang(1106);
        butReadme.text = Language.GetLang(1901);
    }

    public void initGetDiamond()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }

    void onGet(GameObject obj)
    {
        if (gameRoot.inst.HeroPlayer.userData.newbie != -1|| Application.platform == RuntimePlatform.WindowsEditor)
        {
            show = true;
            rewardFinish();
            return;
        }
        gameRoot.inst.HeroPlayer.ad.reward(AdType.getDiamond);
        show = true;
    }
    public void rewardFinish()
    {
        // Unmatched calls return early, so getDiamond runs once per onGet.
        if (!show)
        {
            return;
        }
        show = false;
        gameRoot.inst.HeroPlayer.userCom.getDiamond();
        onClose(null);
        eff.showAdEff(AdType.getDiamond);
    }
    public void rewardFailed()
    {
        // Only closes the panel; the pending flag is left as it is.
        onClose(null);
    }
    void onClose(GameObject obj)
    {
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
        this.gameObject.SetActive(false);
    }
}
