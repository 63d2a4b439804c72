/*
 * Completion panel for a whole constellation: plays a completion sound when shown, shows the
 * reward count and translated texts, and forwards OK presses to an action set through SetAction.
 * Listeners for language changes and the button are added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConstellationCompleteConstellation : MonoBehaviour {
    public Text m_textCoin;
    public Text m_textCoinCount;
    public Text m_textExplain;
    public Text m_textOK;
    public Button m_btnOK;
    private UnityEngine.Events.UnityAction m_actionOK;
    //--------------------------------------------------------------------------------------------//
    private void OnEnable() {
        // Plays again on every enable, so re-showing the panel repeats the completion sound.
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.CONSTELLATION_COMPLETE);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(this.SetTranslate);
        // Set once per enable rather than on language change, because the count has no translated
        // part.
        this.SetMineral();
        this.SetTranslate();
        this.AddButtonEvent();
    }
    private void OnDisable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(this.SetTranslate);
        this.RemoveButtonEvent();
    }
    private void AddButtonEvent() {
        this.m_btnOK.onClick.AddListener(this.OnClickOK);
    }
    private void RemoveButtonEvent() {
        this.m_btnOK.onClick.RemoveListener(this.OnClickOK);
    }
    private void OnClickOK() {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // With no action set, OK only plays the sound.
        if (this.m_actionOK != null) {
            this.m_actionOK.Invoke();
        }
    }
    public void SetAction(UnityEngine.Events.UnityAction actionOK) {
        this.m_actionOK = actionOK;
    }
    private void SetMineral() {
        // The reward of openConstellationData is shown with an "x" prefix, e.g. a reward of 30
        // shows "x30".
        this.m_textCoinCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.constellation.openConstellationData.reward);
    }
    private void SetTranslate() {
        this.m_textCoin.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameItem(17)");
        this.m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(4)");
        this.m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
    }
}
