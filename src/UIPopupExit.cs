/*
 * Quit confirmation popup. While it is enabled, a banner ad is shown through AdManager, and it is
 * hidden again on disable. Yes quits the application; No plays the cancel sound and closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupExit : PopupBaseAnimation
{
    public Button m_btnNo;
    public Button m_btnYes;
    public Text m_textExplain;

    public override void AndroidBackKey()
    {
        // The back key works like No, but only once the open animation has completed; earlier
        // presses are ignored.
        if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
        {
            return;
        }

        Close();

        base.AndroidBackKey();
    }

    protected override void OnEnable()
    {
        AdManager.Instance.ShowBicBanner();
        SetTranslate();

        base.OnEnable();
    }
    
    protected override void OnDisable()
    {
        AdManager.Instance.HideBicBanner();

        base.OnDisable();
    }

    protected override void OnCompleteOpenAniamtion()
    {
        base.OnCompleteOpenAniamtion();
    }

    protected override void AddButtonEvent()
    {
        m_btnYes.onClick.AddListener(OnClickYes);
        m_btnNo.onClick.AddListener(OnClickNO);
        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        m_btnYes.onClick.RemoveListener(OnClickYes);
        m_btnNo.onClick.RemoveListener(OnClickNO);
        base.RemoveButtonEvent();
    }

    void OnClickYes()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        
        // Application.Quit does nothing in the Unity editor, and it does not close the popup.
        Application.Quit();
    }

    void OnClickNO()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        Close();
    }

    void SetTranslate()
    {
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Exit(1)");
    }
}
