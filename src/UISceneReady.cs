/*
 * Drives the pre-game ready screen for the chapter and level picked in CommonData. Each time the
 * object is enabled, it hooks button and PVP-state listeners, fills the texts, borrows equipment
 * slots from the pool and may open one tutorial popup. On disable it removes those hooks and hands
 * the slots back. Single-player starts straight from the start button. PVP first moves the match
 * state to MATCH_FIND and starts the game only when the DataManager PVP state event reports PLAY.
 * The shared ingame isPVP flag is written just before each start, so the game manager sees which
 * mode was chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class UISceneReady : SceneBase
{
    public Button m_btnStart;
    public Button m_btnMission;
    public Text m_textChapterName;
    public Text m_textLevelName;
    public Text m_textLevelValue;
    public Text m_textExplain;
    public GameObject m_objEnableRewardMission;
    public GameObject m_objDisableRewardMission;
    public Text m_textMission;
    public Transform m_transRootEquipment;
    public Button m_btnConstellation;
    public GameObject m_objEnableMineral;
    public Text m_textMineralCount;
    public Text m_textConstellation;
    public Button m_btnPvp;
    public Text m_textMultiplay;
    public Button m_btnGuide;
    public Text m_textGuide;

    /// <summary>
    /// Level looked up from CommonData's selected chapter and level on every enable, then handed to
    /// the brick-break target calculation.
    /// </summary>
    private LevelData m_levelData;

    private List<UIReadyMissionItem> m_listMissionItem = new List<UIReadyMissionItem>();
    /// <summary>
    /// Equipment slots borrowed from PoolingManager. SetEquip fills the list and RemoveEquip
    /// empties it, so it holds items only while the scene is enabled.
    /// </summary>
    private List<UIReadyEquipItem> m_listEquipmentItem = new List<UIReadyEquipItem>();
    /// <summary>
    /// The Android back key does the same as the top panel's back button before the base handling
    /// runs.
    /// </summary>
    public override void AndroidBackKey()
    {
        Back();
        base.AndroidBackKey();
    }
    /// <summary>
    /// Everything is rebuilt on each enable rather than once, so coming back to this scene shows
    /// the current mineral count, mission reward state and tutorial progress. The PVP listener is
    /// registered only while the scene is active.
    /// </summary>
    private void OnEnable()
    {
        Singleton<DataManager>.Instance.ingamePVP.eventChangeState.AddListener(new UnityAction(ChangePVPState));
        AddButtonEvent();
        SetTopPanel();
        SetData();
        SetEnableRewardMission();
        SetMineral();
        SetTranslate();
        CheckTutorial();
    }
    /// <summary>
    /// Mirrors OnEnable. Without Releae the equipment list would keep its old items, and SetEquip
    /// would add a second set on the next enable.
    /// </summary>
    private void OnDisable()
    {
        Singleton<DataManager>.Instance.ingamePVP.eventChangeState.RemoveListener(new UnityAction(ChangePVPState));
        RemoveButtonEvent();
        Releae();
    }
    private void AddButtonEvent()
    {
        m_btnStart.onClick.AddListener(OnClickStart);
        m_btnMission.onClick.AddListener(OnClickMission);
        m_btnConstellation.onClick.AddListener(OnClickConstellation);
        m_btnPvp.onClick.AddListener(OnClickPVP);
        m_btnGuide.onClick.AddListener(OnClickGuide);
    }
    private void RemoveButtonEvent()
    {
        m_btnStart.onClick.RemoveListener(OnClickStart);
        m_btnMission.onClick.RemoveListener(OnClickMission);
        m_btnConstellation.onClick.RemoveListener(OnClickConstellation);
        m_btnPvp.onClick.RemoveListener(OnClickPVP);
        m_btnGuide.onClick.RemoveListener(OnClickGuide);
    }
    private void SetTopPanel()
    {
        // The shared top panel shows only its back button and routes it to Back, so it behaves the
        // same as the Android key.
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(Back);
    }
    private void Back()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }
    private void OnClickConstellation()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneConstellation>();
    }
    private void OnClickMission()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneMission>();
    }
    private void OnClickStart()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Cleared here so a flag left over from a PVP match does not carry into a single-player
        // start.
        Singleton<DataManager>.Instance.ingame.isPVP = false;
        MonoSingleton<BrickGameManager>.Instance.GetGameManager().StartGame();
    }
    private void OnClickPVP()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        // PVP is gated on the stage entry returned by GetLevelData(5) being CLEAR. Otherwise a
        // tutorial for the closed mode is set and shown as a popup, and no matchmaking begins.
        if (Singleton<DataManager>.Instance.stage.GetLevelData(5).saveData.state != STAGE_STATE.CLEAR)
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_PVP_CLOSE);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f);
        }
        else
        {
            // Only requests matchmaking. The game itself starts later in ChangePVPState, once the
            // state reaches PLAY.
            Singleton<ControlManager>.Instance.ingamePVP.ChangeState(GPGS_RTM_STATE.MATCH_FIND);
        }


    }
    private void OnClickGuide()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneGuide>();
    }
    private void ChangePVPState()
    {
        // Listener for the PVP state event. Every state other than PLAY, including MATCH_FIND, is
        // ignored here.
        if (Singleton<DataManager>.Instance.ingamePVP.state == GPGS_RTM_STATE.PLAY)
        {
            Singleton<DataManager>.Instance.ingame.isPVP = true;
            MonoSingleton<BrickGameManager>.Instance.GetGameManager().StartGame();
        }
    }
    private void Releae()
    {
        RemoveEquip();
    }
    private void SetData()
    {
        m_levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
        // The break target is computed from this level before the player can press start.
        Singleton<ControlManager>.Instance.stage.CalculateBrickBreakTargetCount(m_levelData);
        SetEquip();
        SetChapterName();
    }
    private void SetChapterName()
    {
        ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);
        LevelData levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
        m_textChapterName.text = string.Format("{0}", Singleton<TranslateManager>.Instance.GetTranslateText(chapterData.translate));
        m_textLevelName.text = Singleton<TranslateManager>.Instance.GetTranslateText("Level");
        m_textLevelValue.text = levelData.index.ToString();
        // Centres the label and number as one unit, provided both texts pivot on their centres.
        // For example, with label width 80 and value width 20, the label sits at x = -10 (spanning
        // -50..30) and the value at x = 40 (spanning 30..50), so together they span -50..50.
        float levelWidth = m_textLevelName.preferredWidth;
        float valueWidth = m_textLevelValue.preferredWidth;
        m_textLevelName.transform.localPosition = new Vector3(valueWidth / -2.0f, -30, 0);
        m_textLevelValue.transform.localPosition = new Vector3(levelWidth / 2.0f, -30, 0);
    }
    private void SetEquip()
    {
        // Only entries with isOpen get a slot, added in array order. Closed entries leave no gap.
        for (int i = 0, count = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < count; ++i)
        {
            if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isOpen)
            {
                UIReadyEquipItem item = MonoSingleton<PoolingManager>.Instance.PopItem<UIReadyEquipItem>();
                item.transform.SetParent(m_transRootEquipment);
                // A pooled item can keep a transform from earlier use, so position, rotation and
                // scale are reset after reparenting.
                item.transform.localPosition = Vector3.zero;
                item.transform.localEulerAngles = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.SetData(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i], SelectEquipItem);
                m_listEquipmentItem.Add(item);
            }
        }
    }
    private void RemoveEquip()
    {
        for (int i = 0, count = m_listEquipmentItem.Count; i < count; ++i)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<UIReadyEquipItem>(m_listEquipmentItem[i]);
        }
        m_listEquipmentItem.Clear();
    }
    /// <summary>
    /// Click callback passed to each equipment slot.
    /// </summary>
    private void SelectEquipItem(EquipmentData equipData)
    {
        // The selection is recorded even when the item count is zero or less. In that case the buy
        // popup opens as well.
        Singleton<ControlManager>.Instance.equipment.SetSelectItem(equipData);
        if(equipData.saveData.itemCount <= 0)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupBuyItem>(0.7f);
        }
    }
    private void SetEnableRewardMission()
    {
        // The two objects are driven from the same flag, so exactly one of them is active.
        m_objEnableRewardMission.SetActive(Singleton<DataManager>.Instance.mission.m_isEnableReward);
        m_objDisableRewardMission.SetActive(!Singleton<DataManager>.Instance.mission.m_isEnableReward);
    }
    private void SetMineral()
    {
        m_textMineralCount.text = Singleton<DataManager>.Instance.common.mineral.ToString();
        // The indicator shows only when there is at least one mineral and the last constellation
        // is not yet open. For example, 3 minerals with it closed shows the indicator; 0 minerals
        // hides it whatever the constellation state.
        m_objEnableMineral.SetActive(Singleton<DataManager>.Instance.common.mineral > 0 && !Singleton<DataManager>.Instance.constellation.lastConstellationData.saveData.isOpen);
    }
    private void SetTranslate()
    {
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Equip(1)");
        m_textConstellation.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(6)");
        m_textMission.text = Singleton<TranslateManager>.Instance.GetTranslateText("Mission_title");
        m_textMultiplay.text = Singleton<TranslateManager>.Instance.GetTranslateText("Multiplay");
        m_textGuide.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
    }
    /// <summary>
    /// At most one tutorial is shown per enable, and the branch order sets the priority. The equip
    /// tutorial needs only to be uncleared. The later ones also need a stage clear or an open
    /// equipment entry (array entries 3 and 4).
    /// </summary>
    private void CheckTutorial()
    {
        if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_ITEM_EQIUP))
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquip>(0.7f);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_ITEM_EQIUP);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_ITEM_EXP) && Singleton<DataManager>.Instance.stage.GetLevelData(3).saveData.state == STAGE_STATE.CLEAR)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquipExp>(0.7f);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_ITEM_EXP);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_ITEM_OPEN_FORTH) && Singleton<DataManager>.Instance.equipment.arrayEquipmentData[3].isOpen)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquipNewItem>(0.7f);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_ITEM_OPEN_FORTH);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_ITEM_OPEN_FIFTH) && Singleton<DataManager>.Instance.equipment.arrayEquipmentData[4].isOpen)
        {
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorialEquipNewItem>(0.7f);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_ITEM_OPEN_FIFTH);
        }
        else if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_REVIEW) && Singleton<DataManager>.Instance.stage.GetLevelData(30).saveData.state == STAGE_STATE.CLEAR)
        {
            // Unlike the other branches, the review branch also calls SetTutorial before opening
            // its popup.
            Singleton<ControlManager>.Instance.tutorial.SetTutorial( TUTORIAL_TYPE.TUTORIAL_REVIEW);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupReview>(0.7f);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_REVIEW);
        }
    }

}
