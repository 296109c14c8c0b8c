/// <summary>
/// Popup shown on level-up. Its "get" button claims a reward through userCom.getOff(2) and then
/// hides the popup.
/// </summary>
public class UIOnlineLvup : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Button closeButton;
    public UnityEngine.UI.Button getButton;
    public UnityEngine.UI.Text txtLv1;
    public UnityEngine.UI.Text txtLv2;
    public UnityEngine.UI.Text butText;
    public UIOnlineLvup() {
    }
    private void Start() {
        EventTriggerListener.Get(((UnityEngine.Component)closeButton).gameObject).onClick = new EventTriggerListener.VoidDelegate(onClose);
        EventTriggerListener.Get(((UnityEngine.Component)getButton).gameObject).onClick = new EventTriggerListener.VoidDelegate(onGet);
        // Button caption comes from the language table, so it is set once here rather than in the
        // scene.
        butText.text = Language.GetLang(1106, new object[0]);
    }
    /// <summary>
    /// Only shows the popup and plays the open sound. The money argument is not read here.
    /// </summary>
    public void initLvupUI(string money) {
        // Calling this while the popup is already open skips SetActive but still replays the open
        // sound.
        if (!base.gameObject.activeSelf) {
            base.gameObject.SetActive(true);
        }
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }
    private void onGet(UnityEngine.GameObject obj) {
        gameRoot.inst.HeroPlayer.userCom.getOff(2);
        base.gameObject.SetActive(false);
    }
    private void onClose(UnityEngine.GameObject obj) {
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
        base.gameObject.SetActive(false);
    }
}
