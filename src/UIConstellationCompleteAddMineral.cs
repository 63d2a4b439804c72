/*
 * Shows how much of the last constellation has been opened and runs a caller-supplied action when
 * OK is pressed. OnEnable subscribes to language changes and the button, and OnDisable removes
 * both, so the text is rebuilt if the language switches while the panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConstellationCompleteAddMineral : MonoBehaviour {
    public Text m_textExplain;
    public Text m_textOK;        
    public Button m_btnOK;
    private UnityEngine.Events.UnityAction m_actionOK;
    //--------------------------------------------------------------------------------------------//
    private void OnEnable() {
        // Registering before the first SetTranslate call means a language switch while the panel
        // is visible re-renders the percent text too.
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
        // The action is optional; with none set, pressing OK only plays the sound.
        if (this.m_actionOK != null) {
            this.m_actionOK.Invoke();
        }
    }
    public void SetAction(UnityEngine.Events.UnityAction actionOK) {
        this.m_actionOK = actionOK;
    }
    private void SetTranslate() {
        // The translated "Constellation(5)" text is used as a format pattern and receives the
        // progress percent as its first argument.
        this.m_textExplain.text = string.Format(Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(5)"), this.GetProgressPercent());
        this.m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
    }
    private int GetProgressPercent() {
        // openCount is a float so the division below is done in floating point; integer division
        // would give 0 for any partial count.
        float openCount = 0f;
        for (int index = 0, count = Singleton<DataManager>.Instance.constellation.lastConstellationData.arrayStarData.Length; index < count; index++) {
            if (Singleton<DataManager>.Instance.constellation.lastConstellationData.arrayStarData[index].saveData.isOpen) {
                openCount++;
            }
        }
        // Share of open stars as a rounded whole percent, e.g. 3 open of 8 stars gives 3 / 8 * 100
        // = 37.5, which Mathf.RoundToInt turns into 38.
        return Mathf.RoundToInt(openCount / Singleton<DataManager>.Instance.constellation.lastConstellationData.arrayStarData.Length * 100f);
	}
	//--------------------------------------------------------------------------------------//
}
