/*
 * Drives a small popup with a claim button and a close button: Start wires both through
 * EventTriggerListener and sets the claim label, initLvupUI shows the panel with an open sound,
 * and each button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineLvup : MonoBehaviour {
    public Button closeButton;
    public Button getButton;
    public Text txtLv1;
    public Text txtLv2;
    public Text butText;
    private void Start() {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        EventTriggerListener.Get(getButton.gameObject).onClick = onGet;
        butText.text = Language.GetLang(1106);
    }
    public void initLvupUI(string money) {
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }
    private void onGet(GameObject obj) {
        // Claiming calls userCom.getOff(2) and hides the panel without the close sound that
        // onClose plays.
        gameRoot.inst.HeroPlayer.userCom.getOff(2);
        gameObject.SetActive(false);
    }
    private void onClose(GameObject obj) {
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
        gameObject.SetActive(false);
    }
}
