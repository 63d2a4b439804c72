/*
 * Runs the in-game overlay. Background music is muted while it is active, and both the pause
 * button and the device back key open the pause popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISceneInGame : SceneBase
{
    public Button m_btnPause;


    public override void AndroidBackKey()
    {
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPause>();
        base.AndroidBackKey();
    }

    void OnEnable()
    {
        // The isShowContinuePopup flag carries a continue offer across a scene switch. On the way
        // out it deactivates the game; on return it reactivates the game, clears the flag and
        // opens the continue popup.
        if (Singleton<DataManager>.Instance.ingame.isShowContinuePopup)
        {
            MonoSingleton<BrickGameManager>.Instance.SetActiveGame(true);
            Singleton<DataManager>.Instance.ingame.isShowContinuePopup = false;
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupContinue>();
        }

        SoundManager.Instance.MuteBGM(true);

        AddButtonEvent();
    }

    void OnDisable()
    {
        SoundManager.Instance.MuteBGM(false);

        RemoveButtonEvent();

        if (Singleton<DataManager>.Instance.ingame.isShowContinuePopup)
        {
            MonoSingleton<BrickGameManager>.Instance.SetActiveGame(false);
        }
    }


    void AddButtonEvent()
    {
        m_btnPause.onClick.AddListener(OnClickPause);
    }

    void RemoveButtonEvent()
    {
        m_btnPause.onClick.RemoveListener(OnClickPause);
    }


    void OnClickPause()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupPause>();
    }


}
