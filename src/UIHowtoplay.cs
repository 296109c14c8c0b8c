/*
 * A help panel with three localized heading and description pairs: Start binds the close button
 * and fills the texts, uiopen shows it with the open sound, and onClose hides it with the close
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHowtoplay : MonoBehaviour
{
    public Button closeButton;
    public Text titleText;
    public Text top1Text;
    public Text top1Desc;
    public Text top2Text;
    public Text top2Desc;
    public Text top3Text;
    public Text top3Desc;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;

        titleText.text = Language.GetLang(1501);
        top1Text.text = Language.GetLang(1502);
        top1Desc.text = Language.GetLang(1503);
        top2Text.text = Language.GetLang(1504);
        top2Desc.text = Language.GetLang(1505);
        top3Text.text = Language.GetLang(1506);
        top3Desc.text = Language.GetLang(1507);
    }

    public void uiopen()
    {
        this.gameObject.SetActive(true);
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }
    /// <summary>
    /// The argument is unused, so UIMain calls this with null to toggle the panel shut.
    /// </summary>
    public void onClose(GameObject obj)
    {
        this.gameObject.SetActive(false);
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
    }
}
