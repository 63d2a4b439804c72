/*
 * Chapter screen that lists the levels of one chapter as pooled UILevelItem buttons, lets the
 * player page between enabled chapters, and shows the label and number of the selected level. The
 * viewed chapter is kept locally in m_chapterIndex, while the selected chapter and level live in
 * CommonData; its change events rebuild the list or relabel the level. Tapping an open level once
 * selects it, and tapping the selected level again opens the ready scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISceneChapter : SceneBase {
    public Button m_btnPrev;
    public Button m_btnNext;
    public Button m_btnPlay;
    public Text m_textChapterName;
    public Text m_textLevel;
    public Text m_textLevelValue;
    public Transform m_transRootLevelItem;
    private int m_chapterIndex;
    private int m_levelIndex;
    private List<UILevelItem> m_listLevelItem = new List<UILevelItem>();
    //--------------------------------------------------------------------------------------------//
    public bool test;
    private void Update() {
        if (this.test) {
            this.test = false;
            StartCoroutine(this.OnClickOpenLevel());
        }
    }
    /// <summary>
    /// Selects every level of every chapter in turn and calls ClearLevel on it, one level per
    /// frame, then rebuilds the list so the new states appear.
    /// </summary>
    public IEnumerator OnClickOpenLevel() {
        // chapter 순으로 진행
        for (int index = 0, count = Singleton<DataManager>.Instance.stage.arrayChapter.Length; index < count; index++) {
            for (int jndex = 0, jcount = Singleton<DataManager>.Instance.stage.arrayChapter[index].arrayLevel.Length; jndex < jcount; jndex++) {
                CommonData.SetSelectChapter(Singleton<DataManager>.Instance.stage.arrayChapter[index].arrayLevel[jndex].chapter);
                CommonData.SetSelectLevel(Singleton<DataManager>.Instance.stage.arrayChapter[index].arrayLevel[jndex].level);
                Singleton<ControlManager>.Instance.stage.ClearLevel();

                // Yielding each frame spreads the clears out instead of running them all in one
                // frame.
                yield return null;
            }
        }
        SetUI();
        yield break;
    }
    public override void AndroidBackKey() {
        this.Back();
        base.AndroidBackKey();
    }
    private void OnEnable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(this.SetChapterName);
        // Runs before the selection is read below, so the screen starts from the chapter and level
        // held in CommonData after that call.
        Singleton<ControlManager>.Instance.stage.SetLastLevel();
        // The viewed chapter starts at the selected one; Prev and Next change only this local
        // index, not the selection.
        this.m_chapterIndex = CommonData.m_selectChapter;
        this.m_levelIndex = CommonData.m_selectLevel;
        this.SetTopPanel();
        this.AddButtonEvent();
        // A chapter change rebuilds the whole list, while a level change only updates the label;
        // each UILevelItem listens to the level event itself.
        CommonData.m_eventChangeChapter.AddListener(this.SetUI);
        CommonData.m_eventChangeLevel.AddListener(this.SetLevel);
        this.SetUI();
        this.SetLevel();
    }
    private void OnDisable() {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(this.SetChapterName);
        CommonData.m_eventChangeChapter.RemoveListener(this.SetUI);
        CommonData.m_eventChangeLevel.RemoveListener(this.SetLevel);
        this.RemoveButtonEvent();
        this.RemoveLevelItem();
    }
    private void SetTopPanel() {
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(this.Back);
    }
    private void Back() {
        MonoSingleton<UIManager>.Instance.BackScene();
    }
    private void AddButtonEvent() {
        this.m_btnPrev.onClick.AddListener(this.OnClickPrev);
        this.m_btnNext.onClick.AddListener(this.OnClickNext);
        this.m_btnPlay.onClick.AddListener(this.OnClickPlay);
    }
    private void RemoveButtonEvent() {
        this.m_btnPrev.onClick.RemoveListener(this.OnClickPrev);
        this.m_btnNext.onClick.RemoveListener(this.OnClickNext);
        this.m_btnPlay.onClick.RemoveListener(this.OnClickPlay);
    }
    private void OnClickPrev() {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Prev and Next are moved off-screen when the neighbouring chapter is not enabled, which
        // keeps this index within enabled chapters.
        this.m_chapterIndex--;
        this.SetUI();
    }
    private void OnClickNext() {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        this.m_chapterIndex++;
        this.SetUI();
    }
    private void OnClickPlay() {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneReady>();
    }
    private void SetUI() {
        // RemoveLevelItem must come first so the list holds exactly one item per level of the
        // viewed chapter, which SetData indexes by position.
        this.RemoveLevelItem();
        this.CreateLevelItem();
        this.SetData();
        this.SetPrevNextChapterButton();
        this.SetChapterName();
    }
    private void RemoveLevelItem() {
        for (int index = 0, count = this.m_listLevelItem.Count; index < count; index++) {
            // Items go back to the pool rather than being destroyed, and CreateLevelItem reuses
            // them.
            MonoSingleton<PoolingManager>.Instance.PushItem<UILevelItem>(this.m_listLevelItem[index]);
        }
        this.m_listLevelItem.Clear();
    }
    private void CreateLevelItem() {
        ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(this.m_chapterIndex);
        for (int index = 0, count = chapterData.arrayLevel.Length; index < count; index++) {
            UILevelItem levelItem = MonoSingleton<PoolingManager>.Instance.PopItem<UILevelItem>();
            levelItem.transform.SetParent(this.m_transRootLevelItem);
            levelItem.transform.localPosition = Vector3.zero;
            levelItem.transform.localEulerAngles = Vector3.zero;
            levelItem.transform.localScale = Vector3.one;
            this.m_listLevelItem.Add(levelItem);
        }
    }
    private void SetData() {
        ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(this.m_chapterIndex);
        for (int index = 0, count = chapterData.arrayLevel.Length; index < count; index++) {
            this.m_listLevelItem[index].SetData(chapterData.arrayLevel[index], this.SelectLevel);
        }
    }
    private void SetPrevNextChapterButton() {
        // A button whose neighbouring chapter is not enabled is moved to x 1200 instead of being
        // deactivated.
        this.m_btnNext.transform.localPosition = Singleton<ControlManager>.Instance.stage.IsEnableChapter(this.m_chapterIndex + 1) ? new Vector3(315f, 120f, 0f) : new Vector3(1200f, 0f, 0f);
        this.m_btnPrev.transform.localPosition = Singleton<ControlManager>.Instance.stage.IsEnableChapter(this.m_chapterIndex - 1) ? new Vector3(-315f, 120f, 0f) : new Vector3(1200f, 0f, 0f);
    }
    private void SetChapterName() {
        ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(this.m_chapterIndex);
        this.m_textChapterName.text = Singleton<TranslateManager>.Instance.GetTranslateText(chapterData.translate);
    }
    private void SetLevel() {
        // Uses the selected chapter and level from CommonData, which may belong to a different
        // chapter than the one being viewed.
        LevelData levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
        this.m_textLevel.text = Singleton<TranslateManager>.Instance.GetTranslateText("Level");
        this.m_textLevelValue.text = levelData.index.ToString();
        float levelWidth = this.m_textLevel.preferredWidth;
        float levelValueWidth = this.m_textLevelValue.preferredWidth;
        // Centres label and number as a pair, e.g. a label 80 wide and a number 20 wide put the
        // label at -10 and the number at 40.
        this.m_textLevel.transform.localPosition = new Vector3(levelValueWidth / -2f, -30f, 0f);
        this.m_textLevelValue.transform.localPosition = new Vector3(levelWidth / 2f, -30f, 0f);
    }
    private void SelectLevel(LevelData levelData) {
        // Locked levels ignore taps.
        if (levelData.saveData.state == STAGE_STATE.CLOSE) {
            return;
        }
        if (levelData.mission1 == LEVEL_MISSION_TYPE.COIN_BONUS || levelData.mission2 == LEVEL_MISSION_TYPE.COIN_BONUS) {
            // A coin-bonus level cannot be chosen again once cleared.
            if (levelData.saveData.state == STAGE_STATE.CLEAR) {
                return;
            }
        }
        // A second tap on the already selected level opens the ready scene; any other tap only
        // changes the selection.
        if (CommonData.m_selectChapter == levelData.chapter && CommonData.m_selectLevel == levelData.level) {
            MonoSingleton<UIManager>.Instance.OpenScene<UISceneReady>();
        }
        else {
            CommonData.SetSelectChapter(levelData.chapter);
            CommonData.SetSelectLevel(levelData.level);
        }
    }
    //--------------------------------------------------------------------------------------------//
}
