/*
 * General notice popup driven by the notice entry in DataManager. It shows either Yes and No or a
 * single OK button, depending on the notice type, displays the message, and keeps the button
 * labels translated while open. The pressed button is stored in m_selectType, and the matching
 * callback from the notice data runs only after the close animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPopupNotice : PopupBaseAnimation
{
    public Button m_btnNo;
    public Button m_btnYes;
    public Button m_btnOK;
    
    public Text m_textNo;
    public Text m_textYes;
    public Text m_textOK;

    public Text m_textExplain;
    
    enum SELECT_BUTTON_TYPE
    {
        YES,
        NO,
        OK,
    }

    /// <summary>
    /// Read in OnCompleteCloseAniamtion; each click handler sets it just before calling Close.
    /// </summary>
    SELECT_BUTTON_TYPE m_selectType;

    public override void AndroidBackKey()
    {
        // Presses before OPEN_COMPLETE are ignored; later ones go to the base behaviour without
        // setting m_selectType.
        if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
        {
            return;
        }

        base.AndroidBackKey();
    }






    protected override void OnEnable()
    {
        // The listener is added here and removed in OnDisable, so a hidden popup does not react to
        // language changes.
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
        
        SetTranslate();
        SetData();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
        base.OnDisable();
    }

    protected override void OnCompleteOpenAniamtion()
    {
        base.OnCompleteOpenAniamtion();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        base.OnCompleteCloseAniamtion();
        // The callback runs after the base close handling. Each action is null-checked, so a
        // notice that has no action for the pressed button simply closes.
        switch(m_selectType)
        {
            case SELECT_BUTTON_TYPE.YES:
                if(Singleton<DataManager>.Instance.notice.actionYes != null)
                {
                    Singleton<DataManager>.Instance.notice.actionYes();
                }
                break;
            case SELECT_BUTTON_TYPE.NO:
                if(Singleton<DataManager>.Instance.notice.actionNo != null)
                {
                    Singleton<DataManager>.Instance.notice.actionNo();
                }
                break;
            case SELECT_BUTTON_TYPE.OK:
                if(Singleton<DataManager>.Instance.notice.actionOK != null)
                {
                    Singleton<DataManager>.Instance.notice.actionOK();
                }
                break;
        }

    }

    protected override void AddButtonEvent()
    {
        m_btnYes.onClick.AddListener(OnClickYes);
        m_btnNo.onClick.AddListener(OnClickNO);
        m_btnOK.onClick.AddListener(OnClickOK);
        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        m_btnYes.onClick.RemoveListener(OnClickYes);
        m_btnNo.onClick.RemoveListener(OnClickNO);
        m_btnOK.onClick.RemoveListener(OnClickOK);
        base.RemoveButtonEvent();
    }

    void OnClickYes()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        m_selectType = SELECT_BUTTON_TYPE.YES;
        Close();
    }

    void OnClickNO()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        m_selectType = SELECT_BUTTON_TYPE.NO;
        Close();
    }

    void OnClickOK()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        m_selectType = SELECT_BUTTON_TYPE.OK;
        Close();
    }

    void SetData()
    {
        // A notice type other than YES_NO or OK hides all three buttons.
        m_btnYes.gameObject.SetActive(Singleton<DataManager>.Instance.notice.type == NOTICE_BUTTON_TYPE.YES_NO);
        m_btnNo.gameObject.SetActive(Singleton<DataManager>.Instance.notice.type == NOTICE_BUTTON_TYPE.YES_NO);

        m_btnOK.gameObject.SetActive(Singleton<DataManager>.Instance.notice.type == NOTICE_BUTTON_TYPE.OK);

        // The message is shown as stored, while the button labels come from the translation table
        // and are refreshed when the language changes.
        m_textExplain.text = Singleton<DataManager>.Instance.notice.message;
    }

    void SetTranslate()
    {
        m_textNo.text = Singleton<TranslateManager>.Instance.GetTranslateText("No(2)");
        m_textYes.text = Singleton<TranslateManager>.Instance.GetTranslateText("Yes(1)");
        m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("OK");

    }
}
