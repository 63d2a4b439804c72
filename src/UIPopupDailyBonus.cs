/*
 * Daily bonus popup that lays out one pooled UIDailyBonusItem for each entry of the daily bonus
 * data and credits the current day's coins. On enable it hooks the coin and language events,
 * translates its labels, creates the items, fills them and shows the coin count. On disable it
 * unhooks the events and returns the items to the pool. The reward is added only after the open
 * animation has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupDailyBonus : PopupBaseAnimation
{
    public Transform m_transRootItem;

    public Button m_btnOK;

    public Text m_textOK;
    public Text m_textExplain1;
    public Text m_textExplain2;
    
    public Text m_TextCoin;

    List<UIDailyBonusItem> m_listDailyBonusItem = new List<UIDailyBonusItem>();
    
    public override void AndroidBackKey()
    {
        // The back key is ignored until the popup reaches OPEN_COMPLETE; after that it closes the
        // popup like the OK button.
        if (popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
        {
            return;
        }
        
        Close();

        base.AndroidBackKey();
    }

    protected override void OnEnable()
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.DAILY_BONUS);
        
        Singleton<DataManager>.Instance.common.eventChangeUICoin.AddListener(SetCoin);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);

        SetTranslate();
        
        CreateDailyBonusItem();
        
        SetData();
        
        SetCoin();
        
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeUICoin.RemoveListener(SetCoin);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
        
        // Items go back to the pool and the list is cleared, so the next opening starts from an
        // empty list and never indexes old items.
        RemoveDailyBonusItem();
        
        base.OnDisable();
    }

    protected override void OnCompleteOpenAniamtion()
    {
        ShowReward();
        base.OnCompleteOpenAniamtion();
    }

    protected override void OnCompleteCloseAniamtion()
    {
        base.OnCompleteCloseAniamtion();
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void AddButtonEvent()
    {
        m_btnOK.onClick.AddListener(OnClickOK);
    }

    protected override void RemoveButtonEvent()
    {
        m_btnOK.onClick.RemoveListener(OnClickOK);        
    }
    
    void OnClickOK()
    {
        if (popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
        {
            return;
        }
        
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        Close();
    }

    void CreateDailyBonusItem()
    {
        for(int i = 0, iMax = Singleton<DataManager>.Instance.dailyBonus.arrayDailyBonusData.Length; i < iMax; ++i)
        {
            UIDailyBonusItem item = MonoSingleton<PoolingManager>.Instance.PopItem<UIDailyBonusItem>();
            item.transform.SetParent(m_transRootItem);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            // Two rows with items 140 units apart. Items 0 to 2 sit at y 100 with x of -140, 0 and
            // 140. Items from 3 on sit at y -100 starting at x -210, so seven entries give x of
            // -210, -70, 70 and 210 on the lower row.
            if(i < 3)
            {
                item.transform.localPosition = new Vector3( -140.0f + (i * 140.0f), 100.0f, 0.0f);    
            }
            else
            {
                item.transform.localPosition = new Vector3( -210.0f + ((i - 3) * 140.0f), -100.0f, 0.0f);
            }

            m_listDailyBonusItem.Add(item);
        }
    }

    void RemoveDailyBonusItem()
    {
        for(int i = 0, iMax = m_listDailyBonusItem.Count; i < iMax; ++i)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<UIDailyBonusItem>(m_listDailyBonusItem[i]);
        }
        m_listDailyBonusItem.Clear();
    }


    void SetData()
    {
        // Indexes the item list by the data array's length, so CreateDailyBonusItem must run
        // first, as it does in OnEnable.
        for(int i = 0, iMax = Singleton<DataManager>.Instance.dailyBonus.arrayDailyBonusData.Length; i < iMax; ++i)
        {
            m_listDailyBonusItem[i].SetData(Singleton<DataManager>.Instance.dailyBonus.arrayDailyBonusData[i]);
        }
    }

    void ShowReward()
    {
        Singleton<ControlManager>.Instance.common.AddUICoin(Singleton<DataManager>.Instance.dailyBonus.currentDailyBonusData.rewardCoin);
    }

    void SetTranslate()
    {

        m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");

        // With no current bonus entry, only the OK label is translated, and the two explanation
        // texts keep their previous contents.
        if(Singleton<DataManager>.Instance.dailyBonus.currentDailyBonusData == null)
        {
            return;
        }

        m_textExplain1.text = string.Format(Singleton<TranslateManager>.Instance.GetTranslateText("Daily(1)"), Singleton<DataManager>.Instance.dailyBonus.currentDailyBonusData.rewardCoin);
        m_textExplain2.text = Singleton<TranslateManager>.Instance.GetTranslateText("Daily(2)");
    }

    void SetCoin()
    {
        m_TextCoin.text = Singleton<DataManager>.Instance.common.uiCoin.ToString();
    }

}
