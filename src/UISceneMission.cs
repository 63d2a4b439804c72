/*
 * Runs the mission scene. It supplies DataManager's mission array to the custom scroll view,
 * builds a UIMissionItem for each requested row with SelectMissionReward as its reward callback,
 * and plays a coin effect when ControlManager grants a reward. On enable it hides the coin effect,
 * sets the shared top panel's back button, reloads the list, syncs the reward-available marker and
 * may open the mission tutorial. The marker then follows the mission data's change event until
 * disable. The back button, the top panel's back and the Android back key all go through Close,
 * which returns to the previous scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISceneMission : SceneBase, ICustom_Scrollrect
{
    public GameObject m_objEnableReward;
    public Custom_Scrollrect m_scrollRect;
    public UIMissionItem m_scrollItem;
    public UIMissionCoinEffect m_coinEffect;

    public Text m_textBack;

    public Button m_btnBack;


    public override void AndroidBackKey()
    {
        base.AndroidBackKey();

        Close();
    }

    void Awake()
    {
        // Registers this scene as the scroll view's controller once, in Awake, which runs before
        // the first OnEnable calls ReloadData.
        m_scrollRect.Set_Controller(this, true);
    }

    void OnEnable()
    {
        Singleton<DataManager>.Instance.mission.m_eventChangeRewardEnable.AddListener(SetActiveEnableReward);

        SetTranslate();


        // The coin effect starts hidden on every enable and is shown only by SendCoin.
        m_coinEffect.gameObject.SetActive(false);

        SetTopPanale();

        AddButtonEvent();

        SetData();



        SetActiveEnableReward();


        CheckTutorial();
    }

    void OnDisable()
    {
        Singleton<DataManager>.Instance.mission.m_eventChangeRewardEnable.RemoveListener(SetActiveEnableReward);

        RemoveButtonEvent();
    }

    void SetTopPanale()
    {
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(
            UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);

        MonoSingleton<UITopPanel>.Instance.SetBackAction(
            Close);
    }

    void Close()
    {

        MonoSingleton<UIManager>.Instance.BackScene();
    }

    void AddButtonEvent()
    {
        m_btnBack.onClick.AddListener(OnClickBack);
    }

    void RemoveButtonEvent()
    {
        m_btnBack.onClick.RemoveListener(OnClickBack);
    }

    void OnClickBack()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);

        Close();
    }

    void SelectMissionReward(Transform transCoin, MissionData missionData)
    {
        // The coin effect starts only when GetReward returns true. It flies from the pressed
        // item's coin position with missionData.reward.
        if (Singleton<ControlManager>.Instance.mission.GetReward(missionData) == true)
        {
            m_coinEffect.SendCoin(transCoin.position, missionData.reward);
        }
    }

    void SetData()
    {
        m_scrollRect.ReloadData();

    }

    void SetActiveEnableReward()
    {
        m_objEnableReward.SetActive(Singleton<DataManager>.Instance.mission.m_isEnableReward);
    }


    public int Custom_Scrollrect_GetItemCount(Custom_Scrollrect scroller)
    {
        return Singleton<DataManager>.Instance.mission.m_arrayMission.Length;
    }

    /// <summary>
    /// Every row has the same fixed height of 135, whatever dataIndex is passed.
    /// </summary>
    public float Custom_Scrollrect_GetItemSize(Custom_Scrollrect scroller, int dataIndex)
    {
        return 135f;
    }

    /// <summary>
    /// The scroll view calls this for each row it needs. Add_Item receives the m_scrollItem
    /// template, and the returned item is filled from the mission at dataIndex; cellIndex is not
    /// used.
    /// </summary>
    public Custom_Scrollrect_Item GetItem(Custom_Scrollrect scroller, int dataIndex, int cellIndex)
    {
        UIMissionItem item = (scroller.Add_Item(m_scrollItem) as UIMissionItem);

        item.SetData(Singleton<DataManager>.Instance.mission.m_arrayMission[dataIndex], SelectMissionReward);

        return item;
    }

    void CheckTutorial()
    {
        // The tutorial runs only while TUTORIAL_MISSION is not yet cleared. It is set, shown, and
        // the tutorial popup is opened.
        if (Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_MISSION) == false)
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_MISSION);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_MISSION);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f, true);
        }
    }

    void SetTranslate()
    {
        m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
    }
}
