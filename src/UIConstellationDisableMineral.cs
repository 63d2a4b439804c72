/*
 * Panel with a translated explanation and an OK button whose press plays a sound and runs the
 * action given to SetAction. The language-change listener and the click listener live only while
 * the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConstellationDisableMineral : MonoBehaviour {
    public Text m_textExplain;
    public Text m_textOK;
    public Button m_btnOK;
    private UnityEngine.Events.UnityAction m_actionOK;
    //--------------------------------------------------------------------------------------------//
    private void OnEnable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(this.SetTranslate);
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
        // The action is optional; without one the button only plays its sound.
        if (this.m_actionOK != null) {
            this.m_actionOK.Invoke();
        }
    }
    public void SetAction(UnityEngine.Events.UnityAction actionOK) {
        this.m_actionOK = actionOK;
    }
    private void SetTranslate() {
        // Rebuilt from the "Constellation(7)" key each time the language changes.
        this.m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(7)");
        this.m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
    }
	//--------------------------------------------------------------------------------------//
}
