/*
 * Result popup shown when a PVE stage ends. Enabling it saves data, plays a sound, fills in its
 * content and schedules its own close two seconds later through Invoke by method name. Disabling
 * it, however the popup closes, moves the PVE state to END_COMPLETE.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupCompleteTarget : PopupBase
{
    public GameObject m_objNormal;
    public GameObject m_ohjFailCoin;

    public Image m_imgComment;
    public Text m_textExplain;

    public Sprite[] m_arraySpriteCommnet;
    
    void OnEnable ()
    {
        Singleton<SaveDataManager>.Instance.SaveData();
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COMPLETE_TARGET);
        SetData();
        Invoke("InvokeClose", 2.0f);
    }

    void OnDisable()
    {
        CommonData.SetChangePveState(PVE_GAME_STATE.END_COMPLETE);
    }

    void Close()
    {
        MonoSingleton<UIManager>.Instance.ClosePopup(this);
    }

    void SetData()
    {
        // The coin-fail panel needs both a time-out failure and a COIN_BONUS mission in either
        // slot; any result other than CLEAR or that case leaves both panels hidden.
        m_ohjFailCoin.SetActive(Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.FAIL_TIME_OUT &&
                                (Singleton<DataManager>.Instance.ingame.missionData1.type == LEVEL_MISSION_TYPE.COIN_BONUS ||
                                 Singleton<DataManager>.Instance.ingame.missionData2.type == LEVEL_MISSION_TYPE.COIN_BONUS));
        m_objNormal.SetActive(Singleton<DataManager>.Instance.ingame.result == GAME_RESULT.CLEAR);

        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("IngameGoal(1)");
        SetComment();
    }

    void SetComment()
    {
        // Random.Range with int arguments excludes the upper bound, so every picked index lies
        // inside the array.
        m_imgComment.sprite = m_arraySpriteCommnet[Random.Range(0, m_arraySpriteCommnet.Length)];
        m_imgComment.SetNativeSize();
    }

    void InvokeClose()
    {
        Close();
    }
}
