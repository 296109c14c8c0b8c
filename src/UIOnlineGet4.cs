/*
 * Popup offering the cats shown by initGet4UI, which sets every cat image and label to one level's
 * icon and "Lv." text. onGet either grants at once (newbie isn't -1, or the Windows editor) or
 * calls ad.reward with getFreeCatPit and marks a pending request. rewardFinish then calls
 * userCom.get4, closes and shows the effect overlay, while rewardFailed only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineGet4 : MonoBehaviour
{
    public Button closeButton;
    public Button getButton;
    public Image[] cat;
    public Text[] catlv;
    public Text butText;
    public UIOnlineEffect eff;
    bool show = false;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(getButton.gameObject).onClick = onGet;
        butText.text = Language.GetLang(1106);
    }

    public void initGet4UI(int lv)
    {
        // e.g. lv 3 loads images/cats/Icon_3 and labels each slot "Lv.3".
        string imgPath = string.Format("images/cats/Icon_{0}", lv);
        Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
        // cat and catlv are indexed together, so catlv needs at least as many entries as cat.
        for (var i = 0; i < cat.Length; i++)
        {
            cat[i].sprite = sp;
            catlv[i].text = "Lv."+lv;
        }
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
        gameRoot.inst.HeroPlayer.ad.reward(AdType.getFreeCatPit);
        show = true;
    }
    public void rewardFinish()
    {
        // Without a pending request this does nothing, so get4 runs at most once per onGet.
        if (!show)
        {
            return;
        }
        show = false;
        gameRoot.inst.HeroPlayer.userCom.get4();
        onClose(null);
        eff.showAdEff(AdType.getFreeCatPit);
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
