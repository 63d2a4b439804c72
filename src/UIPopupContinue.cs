/*
 * Popup that lets the player continue or quit after dying in a stage. Each button only records the
 * next step in nextType and starts the close animation. OnCompleteCloseAniamtion then carries out
 * that step, so nothing happens to the game until the popup has fully closed. Coin and ad revivals
 * are each refused once their counter in the ingame data is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupContinue : PopupBaseAnimation
{
    public Button m_btnExit;
    public Button m_btnRevivalCoin;
    public Button m_btnRevivalAD;

    public Text m_textLife;
    public Text m_textCoinRevival;
    public Text m_textADRevival;
    public Text m_textCoinRivivalCount;
    public Text m_textADRivivalCount;

    /// <summary>
    /// Action carried out after the close animation. NONE, the default value, does nothing.
    /// </summary>
    enum NEXT_STEP_TYPE
    {
        NONE,
        END_GAME,
        PLAY_GAME,
        COIN_SHOP,
    }
    
    NEXT_STEP_TYPE nextType;
    
    public override void AndroidBackKey()
    {
        base.AndroidBackKey();
        
    }

    protected override void OnEnable()
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.OPEN_POPUP_DIE);
        SetText();
        SetRevivalCount();
        base.OnEnable();
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        switch(nextType)
        {
            case NEXT_STEP_TYPE.END_GAME:
                Singleton<ControlManager>.Instance.ingame.EndGame();
                CommonData.SetChangePveState(PVE_GAME_STATE.GAME_END_OPEN_POPUP);
                break;
            case NEXT_STEP_TYPE.PLAY_GAME:
                CommonData.SetChangePveState(PVE_GAME_STATE.PLAY_RE);
                break;
            case NEXT_STEP_TYPE.COIN_SHOP:
                Singleton<DataManager>.Instance.ingame.isShowContinuePopup = true;
                MonoSingleton<UIManager>.Instance.OpenScene<UISceneShop>();
                break;
            default:
                break;
        }

        base.OnCompleteCloseAniamtion();
    }
    
    protected override void AddButtonEvent()
    {
        m_btnExit.onClick.AddListener(OnClickExit);
        m_btnRevivalCoin.onClick.AddListener(OnClickRevivalCoin);
        m_btnRevivalAD.onClick.AddListener(OnClickRevivalAD);
        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        m_btnExit.onClick.RemoveListener(OnClickExit);
        m_btnRevivalCoin.onClick.RemoveListener(OnClickRevivalCoin);
        m_btnRevivalAD.onClick.RemoveListener(OnClickRevivalAD);
        base.RemoveButtonEvent();
    }

    void OnClickRevivalCoin()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        // A coin revival is refused once revivalCoinCount is above zero. The click then only plays
        // the sound, and the popup stays open.
        if(Singleton<DataManager>.Instance.ingame.revivalCoinCount > 0)
        {
            return;
        }
        
        // With at least 500 coins the revival happens right away. With fewer coins the popup
        // closes and the coin shop opens instead.
        if(Singleton<DataManager>.Instance.common.coin >= 500)
        {
            Singleton<ControlManager>.Instance.ingame.RevivalGameByCoin();
            nextType = NEXT_STEP_TYPE.PLAY_GAME;
        }
        else
        {
            nextType = NEXT_STEP_TYPE.COIN_SHOP;
        }

        Close();
    }

    void OnClickRevivalAD()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        if(Singleton<DataManager>.Instance.ingame.revivalAdCount > 0)
        {
            return;
        }


        // The result callback is registered before ShowRewarded is called. Only a successful ad
        // revives and closes the popup, so a failed ad leaves the popup open for another choice.
        AdManager.Instance.SetShowResultAction((bool success) =>
            {
                if(success)
                {
                    Singleton<ControlManager>.Instance.ingame.RevivalGameByAD();
                    
                    nextType = NEXT_STEP_TYPE.PLAY_GAME;
                    
                    Close();
                }
            });
        
        AdManager.Instance.ShowRewarded();
    }

    void OnClickExit()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);

        nextType = NEXT_STEP_TYPE.END_GAME;
        
        Close();
    }

    void SetText()
    {
        m_textLife.text = string.Format("{0}", Singleton<TranslateManager>.Instance.GetTranslateText("Life"));
        m_textCoinRevival.text = string.Empty;
        Singleton<TranslateManager>.Instance.GetTranslateText("Revival");
        m_textADRevival.text = string.Empty;
        Singleton<TranslateManager>.Instance.GetTranslateText("Revival");
    }

    void SetRevivalCount()
    {
        // The second number is fixed at 1, so a used revival shows as 1/1.
        m_textCoinRivivalCount.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.revivalCoinCount, 1);
        m_textADRivivalCount.text = string.Format("{0}/{1}", Singleton<DataManager>.Instance.ingame.revivalAdCount, 1);
    }
}
