/*
 * Popup with three localized texts that offers the speedUpCatPit reward. initGet5UI shows it with
 * the open sound. onGet grants at once when newbie isn't -1 or in the Windows editor, and
 * otherwise calls ad.reward and marks a pending request. rewardFinish consumes that flag, calls
 * userCom.get5, closes and shows the effect overlay, while rewardFailed only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineGet5 : MonoBehaviour
{
    public Button closeButton;
    public Button getButton;
    public Text txtDesc;
    public Text butText;
    public Text txt2Desc;
    public UIOnlineEffect eff;
    bool show = false;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(getButton.gameObject).onClick = onGet;
        txtDesc.text = Language.GetLang(1601);
        butText.text = Language.GetLang(1106);
        txt2Desc.text = Language.GetLang(1602);
    }

    public void initGet5UI()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }

    void onGet(GameObject obj)
    {
        if (gameRoot.inst.HeroPlayer.userData.newbie != -1 || Application.platform == RuntimePlatform.WindowsEditor)
        {
            show = true;
            rewardFinish();
            return;
        }
        gameRoot.inst.HeroPlayer.ad.reward(AdType.speedUpCatPit);
        show = true;
    }
    public void rewardFinish()
    {
        // Unmatched calls return early, so get5 runs once per onGet.
        if (!show)
        {
            return;
        }
        show = false;
        gameRoot.inst.HeroPlayer.userCom.get5();
        // The panel closes before the overlay appears, so only the effect stays visible.
        onClose(null);
        eff.showAdEff(AdType.speedUpCatPit);
    }
    public void rewardFailed()
    {
        onClose(null);
    }
    void onClose(GameObject obj)
    {
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
        this.gameObject.SetActive(false);
    }
}
