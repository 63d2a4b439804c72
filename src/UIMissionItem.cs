/*
 * Renders one mission row and routes its reward button to a callback. SetData stores the shared
 * MissionData and the callback, then SetUI fills in the name, reward amount, progress and button
 * state from that data. A click plays a sound, hands the coin transform and the data to the
 * callback, and then redraws at once from the same MissionData, so any state the callback changes
 * shows immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionItem : Custom_Scrollrect_Item
{
    public Text m_textCoin;
    public Text m_textName;
    public Text m_textCount;

    public Button m_btnRecieve;
    public Image m_imgBtnPad;
    public Sprite m_spriteBtnPadReward;
    public Sprite m_spriteBtnPadNotReward;
    public Text m_textBtnReward;
    public GameObject m_objRedSpot;

    public Transform m_transCoin;


    UnityEngine.Events.UnityAction<Transform, MissionData> m_actionSelectReward;

    private MissionData m_missionData;

    /// <summary>
    /// Listeners are added on enable and removed on disable, so a recycled row never holds two
    /// registrations of OnClickReward.
    /// </summary>
    protected override void OnEnable()
    {
        AddButtonEvent();
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        RemoveButtonEvent();
        base.OnDisable();
    }

    void AddButtonEvent()
    {
        m_btnRecieve.onClick.AddListener(OnClickReward);
    }
    void RemoveButtonEvent()
    {
        m_btnRecieve.onClick.RemoveListener(OnClickReward);
    }

    void OnClickReward()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        if (m_actionSelectReward != null)
            m_actionSelectReward(m_transCoin, m_missionData);

        SetUI();
    }

    public void SetData(MissionData missionData, UnityEngine.Events.UnityAction<Transform, MissionData> actionSelectReward)
    {
        m_missionData = missionData;
        m_actionSelectReward = actionSelectReward;
        SetUI();
    }

    void SetUI()
    {
        SetTranslate();
        SetButton();

        m_textCoin.text = m_missionData.reward.ToString();
        // Progress reads as current over maximum, for example 3/10.
        m_textCount.text = string.Format("{0}/{1}", m_missionData.saveData.count, m_missionData.maxCount);
    }
    void SetButton()
    {
        // The pad sprite and the red spot depend only on REWARD_ENABLE; the label rule differs by
        // mission type.
        m_imgBtnPad.sprite = m_missionData.saveData.state == MISSION_REWARD_STATE.REWARD_ENABLE ? m_spriteBtnPadReward : m_spriteBtnPadNotReward;

        // For CHAPTER_CLEAR the incomplete label shows only in READY, so REWARD_ALREADY still
        // shows the reward text. Other types show the reward text only in REWARD_ENABLE.
        if (m_missionData.type == MISSION_TYPE.CHAPTER_CLEAR)
        {
            m_textBtnReward.text = m_missionData.saveData.state == MISSION_REWARD_STATE.READY ? 
                Singleton<TranslateManager>.Instance.GetTranslateText("Mission_incomplete") : Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)");
        }
        else
        {
            m_textBtnReward.text = m_missionData.saveData.state == MISSION_REWARD_STATE.REWARD_ENABLE ? 
                Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("Mission_incomplete");
        }

        m_objRedSpot.SetActive(m_missionData.saveData.state == MISSION_REWARD_STATE.REWARD_ENABLE);

    }

    void SetTranslate()
    {
        m_textName.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_missionData.translate);
    }


    /// <summary>
    /// Maps each state to the same two labels SetButton chooses from. For REWARD_ALREADY the choice
    /// depends on whether the type is CHAPTER_CLEAR, and any other state falls back to the
    /// incomplete label.
    /// </summary>
    string GetRewardText()
    {
        switch (m_missionData.saveData.state)
        {
            case MISSION_REWARD_STATE.READY:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Mission_incomplete");
            case MISSION_REWARD_STATE.REWARD_ENABLE:
                return Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)");
            case MISSION_REWARD_STATE.REWARD_ALREADY:
                return m_missionData.type == MISSION_TYPE.CHAPTER_CLEAR ? Singleton<TranslateManager>.Instance.GetTranslateText("ResultStage(3)") : Singleton<TranslateManager>.Instance.GetTranslateText("Mission_incomplete");
            default:
                return Singleton<TranslateManager>.Instance.GetTranslateText("Mission_incomplete");
        }
    }

}
