/*
 * Popup that shows an amount passed to initOffUI and settles it through userCom.getOff. onGet2
 * starts the reward path, and a matching rewardFinish calls getOff(2), while rewardFailed and
 * onClose call getOff(1). Each outcome then shows UIMain's GetMoneyEff and hides this panel
 * through UIMain.inst.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOffget : MonoBehaviour
{
    public Button closeButton;
    public Button get2Button;
    public Text titleText;
    public Text getmoneyButton;
    public Text getmoney;
    bool show = false;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(get2Button.gameObject).onClick = onGet2;
        titleText.text = Language.GetLang(1301);
        getmoneyButton.text= Language.GetLang(1302);
      
    }

    public void initOffUI(string money)
    {
        getmoney.text = money;
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }
    void onGet2(GameObject obj)
    {
        // When newbie isn't -1, or in the Windows editor, the doubled amount is granted at once
        // without ad.reward.
        if (gameRoot.inst.HeroPlayer.userData.newbie != -1 || Application.platform == RuntimePlatform.WindowsEditor)
        {
            show = true;
            rewardFinish();
            return;
        }
        gameRoot.inst.HeroPlayer.ad.reward(AdType.getOff);
        show = true;
    }
    public void rewardFinish()
    {
        // Only a pending request is honored, so a repeated rewardFinish can't call getOff(2)
        // again.
        if (!show)
        {
            return;
        }
        show = false;
        gameRoot.inst.HeroPlayer.userCom.getOff(2);
        UIMain.inst.GetMoneyEff.SetActive(true);
        UIMain.inst.offgetUI.gameObject.SetActive(false);
    }
    public void rewardFailed()
    {
        gameRoot.inst.HeroPlayer.userCom.getOff(1);
        UIMain.inst.GetMoneyEff.SetActive(true);
        UIMain.inst.offgetUI.gameObject.SetActive(false);
    }
    void onClose(GameObject obj)
    {
        gameRoot.inst.HeroPlayer.userCom.getOff(1);
        UIMain.inst.GetMoneyEff.SetActive(true);
        UIMain.inst.offgetUI.gameObject.SetActive(false);
    }
}
