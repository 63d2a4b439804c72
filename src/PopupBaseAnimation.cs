/*
 * Drives a popup's open and close through Animator triggers and tracks its lifecycle in
 * popupState. Buttons are wired only once the open completes and unwired as soon as closing
 * starts. When the close completes, the popup goes to UIManager.ClosePopup, which deactivates it,
 * so OnDisable then marks it closed.
 */
using UnityEngine; 
using UnityEngine.Events; 

public class PopupBaseAnimation : PopupBase 
{ 
  public Animator m_anim; 

    public POPUP_ANIMATION_STATE popupState;

    protected virtual void OnEnable()
    {
        popupState = POPUP_ANIMATION_STATE.OPEN_PLAYING_ANIMATION;
        m_anim.SetTrigger("open");
    }

    protected virtual void OnCompleteOpenAniamtion()
    {
        popupState = POPUP_ANIMATION_STATE.OPEN_COMPLETE;
        AddButtonEvent();
    }

    public virtual void Close()
    {
        popupState = POPUP_ANIMATION_STATE.CLOSE_PLAYING_ANIMATION;
        m_anim.SetTrigger("close");
        RemoveButtonEvent();
    }     

    protected virtual void OnCompleteCloseAniamtion()
    {
        UIManager.Instance.ClosePopup(this);
    }

    protected virtual void OnDisable()
    {
        popupState = POPUP_ANIMATION_STATE.CLOSE_COMPLETE;
    }

    public enum POPUP_ANIMATION_STATE
    {
        OPEN_PLAYING_ANIMATION = 0,
        OPEN_COMPLETE,
        CLOSE_PLAYING_ANIMATION,
        CLOSE_COMPLETE
    }
} 
