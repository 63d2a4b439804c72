/*
 * Brief notice that picks one of two translated texts from the ingameItem isAuto flag and closes
 * itself through Invoke 1.5 seconds after being enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupNoticeAuto : PopupBase
{
    public Text m_textTitle;
    
    void OnEnable()
    {
        SetText();
        Invoke("Close", 1.5f);
    }

    void SetText()
    {
        m_textTitle.text = Singleton<DataManager>.Instance.ingameItem.isAuto ? Singleton<TranslateManager>.Instance.GetTranslateText("Auto_explain(1)") : 
                                                                               Singleton<TranslateManager>.Instance.GetTranslateText("Auto_explain(2)");
    }

    void Close()
    {
        MonoSingleton<UIManager>.Instance.ClosePopup(this);
    }
}
