/*
 * Constellation screen that shows one constellation's stars, the lines of its opened stars, its
 * title, progress and reward, and lets the player page between constellations. Five child panels
 * act as mutually exclusive states switched by ChangeSceneState, and SetAction wires their buttons
 * to AddMineral or Back. Spending minerals runs AddMineral, then GetMineralEffectData, then the
 * effectAddMineral animation, then EndAddMineral, which picks a result panel and shakes the stars
 * while the lines follow them. Star and line views come from PoolingManager and are resized to the
 * current data on every SetData call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UISceneConstellation : SceneBase
{
    public enum CONSTELLATION_SCENE_TYPE
    {
        ENABLE_MINERAL,
        DISABLE_MINERAL,
        EFFECT_ADD_MINERAL,
        COMPLETE_ADD_MINERAL,
        COMPLETE_OPEN_CONSTELLATION,
    }

    /// <summary>
    /// One star's share of a mineral spend, passed to the effect panel: the line between its start
    /// and end stars, the star view, how many minerals go into it, and whether they fill it.
    /// </summary>
    public struct EffectData
    {
        public Vector3                  lineFrom;
        public Vector3                  lineTo;
        public UIConstellationStarItem  starItem;
        public int                      count;
        public bool                     isOpenStar;

        public EffectData(Vector3 lineFrom, Vector3 lineTo, UIConstellationStarItem starItem, int count, bool isOpenStar)
        {
            this.lineFrom = lineFrom;
            this.lineTo = lineTo;
            this.starItem = starItem;
            this.count = count;
            this.isOpenStar = isOpenStar;
        }
    }

    public Transform                 m_transRootStar;
    public Transform                 m_transRootLine;
    public RectTransform             m_rectTitle;
    public Text                      m_textTitle;
    public Transform                 m_transTItleRibbonLeft;
    public Transform                 m_transTitleRibbonRight;
    public Text                      m_textProgress;
    public Text                      m_textReward;
    public Text                      m_textRewardValue;
    public Button                    m_btnPrev;
    public Button                    m_btnNext;
    public UIConstellationEnableMineral     enableMineral;
    public UIConstellationDisableMineral    disableMineral;
    public UIConstellationCompleteAddMineral    completeAddMineral;
    public UIConstellationCompleteConstellation completeConstellation;
    public UIConstellationEffectAddMineral  effectAddMineral;

    private CONSTELLATION_SCENE_TYPE    m_sceneType;
    /// <summary>
    /// Constellation on display; paging changes it, but OnEnable and AddMineral reset it to
    /// DataManager's last constellation.
    /// </summary>
    private ConstellationData           m_constellationData;
    /// <summary>
    /// Star views are indexed like arrayStarData; the number of line views equals the number of
    /// opened stars.
    /// </summary>
    private List<UIConstellationStarItem> m_listStarItem = new List<UIConstellationStarItem>();
    private List<UIConstellationLineItem> m_listLineItem = new List<UIConstellationLineItem>();

    public override void AndroidBackKey()
    {
        base.AndroidBackKey();
        Back();
    }

    private void Awake()
    {
        m_constellationData = Singleton<DataManager>.Instance.constellation.lastConstellationData;
        // SetData runs again 0.1 s after creation, in addition to the call OnEnable makes.
        Invoke("SetData", 0.1f);
    }
    
    private void OnEnable()
    {
        // Constellation music plays while the scene is enabled; OnDisable switches back to the
        // main track.
        SoundManager.Instance.PlayBGM(SoundManager.SOUND_BGM_TYPE.CONSTELLATION);
        // Spending is offered only when the player has minerals and the last constellation is not
        // yet open; otherwise the disable panel shows.
        CONSTELLATION_SCENE_TYPE type = Singleton<DataManager>.Instance.common.mineral == 0 || Singleton<DataManager>.Instance.constellation.lastConstellationData.saveData.isOpen ? CONSTELLATION_SCENE_TYPE.DISABLE_MINERAL : CONSTELLATION_SCENE_TYPE.ENABLE_MINERAL;
        ChangeSceneState(type);
        m_constellationData = Singleton<DataManager>.Instance.constellation.lastConstellationData;
        AddButtonEvent();
        SetAction();
        SetData();
        SetTopPanel();
        CheckTutorial();
    }

    private void OnDisable()
    {
        SoundManager.Instance.PlayBGM(SoundManager.SOUND_BGM_TYPE.MAIN);
        RemoveButtonEvent();
    }

    private void Back()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }

    private void SetTopPanel()
    {
        // The top panel shows no buttons and gets no back action; Back is reached through the
        // scene's own panels and AndroidBackKey.
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.NONE);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(null);
    }

    private void AddButtonEvent()
    { 
        m_btnPrev.onClick.AddListener(OnClickPrev);
        m_btnNext.onClick.AddListener(OnClickNext);
    }

    private void RemoveButtonEvent()
    {
        m_btnPrev.onClick.RemoveListener(OnClickPrev);
        m_btnNext.onClick.RemoveListener(OnClickNext);
    }

    private void OnClickPrev()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Looks up the neighbouring index; a null result keeps the current constellation, so
        // paging past either end does nothing.
        m_constellationData = Singleton<DataManager>.Instance.constellation.GetDataByIndex(m_constellationData.index - 1) ?? m_constellationData;
        SetData();
    }

    private void OnClickNext()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        m_constellationData = Singleton<DataManager>.Instance.constellation.GetDataByIndex(m_constellationData.index + 1) ?? m_constellationData;
        SetData();
    }

    private void SetAction()
    {
        // Only the enable panel can start spending; each other panel just leaves the scene.
        enableMineral.SetAction(AddMineral, Back);
        disableMineral.SetAction(Back);
        completeAddMineral.SetAction(Back);
        completeConstellation.SetAction(Back);
    }

    private void AddMineral()
    {
        ChangeSceneState(CONSTELLATION_SCENE_TYPE.EFFECT_ADD_MINERAL);
        // Resets to the last constellation even if the player paged away, and SetData repositions
        // the star views before their positions are copied into the effect data.
        m_constellationData = Singleton<DataManager>.Instance.constellation.lastConstellationData;
        SetData();
        List<EffectData> listEffectData = GetMineralEffectData();

        effectAddMineral.ShowMineralEffect(listEffectData, () => {
            EndAddMineral();
		});
        // By this point the effect data has already been built from the counts read before this
        // call.
        Singleton<ControlManager>.Instance.constellation.OpenStar();
    }

    private List<EffectData> GetMineralEffectData()
    {
        List<EffectData> listEffectData = new List<EffectData>();
        // Spends minerals star by star in array order, skipping stars that are already open.
        int mineral = Singleton<DataManager>.Instance.common.mineral;
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            if (m_constellationData.arrayStarData[i].saveData.isOpen) continue;

            int starMaxCount = m_constellationData.arrayStarData[i].size == STAR_SIZE_TYPE.LARGE ? 5 : 3;
            int neededMineralCount = starMaxCount - m_constellationData.arrayStarData[i].saveData.mineral;
            // Strictly greater: a star that uses exactly the remaining minerals takes the else
            // branch and ends the loop. For example, with 7 minerals and unopened stars needing 2,
            // 5 and 3, the first opens (7 to 5), the second gets 5 and opens, and the third is not
            // listed.
            if (mineral > neededMineralCount)
            {
                // start and end are 1-based star numbers, hence the -1 when indexing the views.
                listEffectData.Add(new EffectData(m_listStarItem[m_constellationData.arrayStarData[i].start - 1].transform.localPosition,
                    m_listStarItem[m_constellationData.arrayStarData[i].end - 1].transform.localPosition, m_listStarItem[i], neededMineralCount, true));
                mineral -= neededMineralCount;
            }
            else
            {
                // Otherwise this star receives all remaining minerals and is marked to open only
                // if they exactly meet its need; spending stops here.
                listEffectData.Add(new EffectData(m_listStarItem[m_constellationData.arrayStarData[i].start - 1].transform.localPosition,
                    m_listStarItem[m_constellationData.arrayStarData[i].end - 1].transform.localPosition, m_listStarItem[i], mineral, mineral == neededMineralCount));
                break;
            }
        }

        return listEffectData;
    }

    private void EndAddMineral()
    {
        // Read after the effect has finished and OpenStar has run; an open constellation selects
        // the completion panel, otherwise the add-mineral result panel shows.
        if (m_constellationData.saveData.isOpen)
        {
            ChangeSceneState(CONSTELLATION_SCENE_TYPE.COMPLETE_OPEN_CONSTELLATION);
        }
        else
        {
            ChangeSceneState(CONSTELLATION_SCENE_TYPE.COMPLETE_ADD_MINERAL);
        }
        // Refreshes before the shake so the line views for newly opened stars exist and follow the
        // stars during MoveStar.
        SetData();
        StartCoroutine(MoveStar());
    }

    private void ChangeSceneState(CONSTELLATION_SCENE_TYPE type)
    {
        m_sceneType = type;
        // Each state maps to exactly one panel, so only one panel is active at a time.
        enableMineral.gameObject.SetActive(m_sceneType == CONSTELLATION_SCENE_TYPE.ENABLE_MINERAL);
        disableMineral.gameObject.SetActive(m_sceneType == CONSTELLATION_SCENE_TYPE.DISABLE_MINERAL);
        effectAddMineral.gameObject.SetActive(m_sceneType == CONSTELLATION_SCENE_TYPE.EFFECT_ADD_MINERAL);
        completeAddMineral.gameObject.SetActive(m_sceneType == CONSTELLATION_SCENE_TYPE.COMPLETE_ADD_MINERAL);
        completeConstellation.gameObject.SetActive(m_sceneType == CONSTELLATION_SCENE_TYPE.COMPLETE_OPEN_CONSTELLATION);
    }
    
    private void SetData()
    {
        SetButton();        // 별자리 버튼 활성화/비활성화 체크
        SetTitle();         // 별자리 이름, 진행도, 보상 설정
        CreateStarItem();   // 별 아이템을 개수만큼 생성
        // Stars are positioned before lines are built, because SetLineData reads the star views'
        // positions.
        SetStarData();
        CreateLine();
        SetLineData();
    }

    private void SetButton()
    {
        // Prev and Next hide when the current index equals the index of the first or last entry of
        // arrayConstellationData.
        m_btnPrev.gameObject.SetActive((m_constellationData.index > Singleton<DataManager>.Instance.constellation.arrayConstellationData[0].index));
        m_btnNext.gameObject.SetActive((m_constellationData.index < Singleton<DataManager>.Instance.constellation.arrayConstellationData[Singleton<DataManager>.Instance.constellation.arrayConstellationData.Length - 1].index));
    }

    private void SetTitle()
    {
        m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_constellationData.translate);
        // The ribbons sit 5 units outside the text, whose width is capped by the title rect; for
        // example, text 180 wide in a 300-wide rect puts them at -95 and 95.
        float size = Mathf.Min(m_rectTitle.sizeDelta.x, m_textTitle.preferredWidth);
        m_transTItleRibbonLeft.localPosition = new Vector3((size / 2 * -1) + -5, 0, 0);
        m_transTitleRibbonRight.localPosition = new Vector3((size / 2) + 5, 0, 0);
        m_textProgress.text = string.Format("{0} {1}%", Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(1)"), GetProgressPercent());
        m_textReward.text = Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(2)");
        m_textRewardValue.text = m_constellationData.reward.ToString();
    }

    private int GetProgressPercent()
    {
        // A float, so the division below is not integer division; for example, 3 of 7 open gives
        // 42.86, rounded to 43.
        float openCount = 0;
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            if (m_constellationData.arrayStarData[i].saveData.isOpen)
            {
                ++openCount;
            }
        }

        return Mathf.RoundToInt((openCount / m_constellationData.arrayStarData.Length) * 100);
    }

    private void CreateStarItem()
    {
        // Grows from the pool, then shrinks by returning views from the front, so the list length
        // matches the star count.
        while (m_constellationData.arrayStarData.Length > m_listStarItem.Count)
        {
            UIConstellationStarItem starItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIConstellationStarItem>();
            starItem.transform.SetParent(m_transRootStar);
            // Reset after reparenting so a pooled item starts at the origin, unrotated, at unit
            // scale.
            starItem.transform.localPosition = Vector3.zero;
            starItem.transform.localEulerAngles = Vector3.zero;
            starItem.transform.localScale = Vector3.one;
            m_listStarItem.Add(starItem);
        }

        while (m_constellationData.arrayStarData.Length < m_listStarItem.Count)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<UIConstellationStarItem>(m_listStarItem[0]);
            m_listStarItem.RemoveAt(0);
        }
    }

    private void SetStarData()
    {
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            m_listStarItem[i].SetData(m_constellationData.arrayStarData[i], GetTextDirection(m_constellationData.arrayStarData[i].x, m_constellationData.arrayStarData[i].y, i));
        }
    }

    private DIRECTION GetTextDirection(int x, int y, int index)
    {
        // Flags enum: starts with all four sides free and clears each side that another star
        // crowds.
        DIRECTION direction = DIRECTION.UP | DIRECTION.DOWN | DIRECTION.RIGHT | DIRECTION.LEFT;
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            if (i == index)
            {
                continue;
            }
            int offsetX = m_constellationData.arrayStarData[i].x - x;
            int offsetY = m_constellationData.arrayStarData[i].y - y;

            // A star within 70 horizontally and 30 vertically blocks the side it lies on, and an
            // offsetX of 0 counts as left. For example, with this star at (100,100) and a
            // neighbour at (150,110), RIGHT is cleared.
            if (Mathf.Abs(offsetX) < 70 && Mathf.Abs(offsetY) < 30)
            {
                if (offsetX > 0)
                {
                    direction &= ~DIRECTION.RIGHT;
                }
                else
                {
                    direction &= ~DIRECTION.LEFT;
                }
            }

            // Data y grows downward on screen, so a positive offsetY blocks DOWN.
            if (Mathf.Abs(offsetY) < 50 && Mathf.Abs(offsetX) < 30)
            {
                if (offsetY > 0)
                {
                    direction &= ~DIRECTION.DOWN;
                }
                else
                {
                    direction &= ~DIRECTION.UP;
                }
            }
        }

        // Preference order is UP, DOWN, LEFT, RIGHT; if all four sides are blocked, UP is used
        // anyway.
        if ((direction & DIRECTION.UP) == DIRECTION.UP)
            return DIRECTION.UP;
        if ((direction & DIRECTION.DOWN) == DIRECTION.DOWN)
            return DIRECTION.DOWN;
        if ((direction & DIRECTION.LEFT) == DIRECTION.LEFT)
            return DIRECTION.LEFT;
        if ((direction & DIRECTION.RIGHT) == DIRECTION.RIGHT)
            return DIRECTION.RIGHT;

        return DIRECTION.UP;
    }

    private void CreateLine()
    {
        int openCount = 0;
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            if (m_constellationData.arrayStarData[i].saveData.isOpen)
            {
                openCount++;
            }
        }

        // One line view per opened star.
        while (openCount > m_listLineItem.Count)
        {
            UIConstellationLineItem lineItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIConstellationLineItem>();
            lineItem.transform.SetParent(m_transRootLine);
            lineItem.transform.localPosition = Vector3.zero;
            lineItem.transform.localEulerAngles = Vector3.zero;
            lineItem.transform.localScale = Vector3.one;
            m_listLineItem.Add(lineItem);
        }

        while (openCount < m_listLineItem.Count)
        {
            MonoSingleton<PoolingManager>.Instance.PushItem<UIConstellationLineItem>(m_listLineItem[0]);
            m_listLineItem.RemoveAt(0);
        }
    }

    private void SetLineData()
    {
        for (int i = 0, iMax = m_constellationData.arrayStarData.Length; i < iMax; ++i)
        {
            if (m_constellationData.arrayStarData[i].saveData.isOpen)
            {
                int start = m_constellationData.arrayStarData[i].start;
                int end = m_constellationData.arrayStarData[i].end;
                // The line runs from the star's start star to its end star (1-based numbers);
                // following stays off until MoveStar turns it on.
                m_listLineItem[i].SetData(m_listStarItem[start - 1].transform, m_listStarItem[end - 1].transform);
            }
        }
    }

    private IEnumerator MoveStar()
    {
        SetFollowLine(true);
        // Five random jitters of 10 to 25 units, then a sixth pass that moves the stars back to
        // their data positions.
        for (int j = 0; j < 6; ++j)
        {
            if (j == 5)
            {
                // All stars but the last run in parallel; waiting on the last star's coroutine
                // paces each pass, since every move uses the same duration of about a third of a
                // second.
                for (int i = 0, iMax = m_listStarItem.Count - 1; i < iMax; ++i)
                {
                    StartCoroutine(m_listStarItem[i].MoveOriginPosition());
                }
                yield return StartCoroutine(m_listStarItem[m_listStarItem.Count - 1].MoveOriginPosition());
            }
            else
            {
                for (int i = 0, iMax = m_listStarItem.Count - 1; i < iMax; ++i)
                {
                    StartCoroutine(m_listStarItem[i].MoveStar(UnityEngine.Random.Range(10.0f, 25.0f)));
                }
                yield return StartCoroutine(m_listStarItem[m_listStarItem.Count - 1].MoveStar(UnityEngine.Random.Range(10.0f, 25.0f)));
            }
        }
        // Lines stop tracking once the stars are back home.
        SetFollowLine(false);
    }

    private void SetFollowLine(bool isFollow)
    {
        for (int i = 0, iMax = m_listLineItem.Count; i < iMax; ++i)
        {
            m_listLineItem[i].SetFollow(isFollow);
        }
    }

    // 튜토리얼 별자리 설정에 필요한 함수 (튜토리얼이 필요한 화면에 해당 함수 작성)
    private void CheckTutorial()
    {
        // The tutorial popup opens only while IsTutorialClear reports the constellation tutorial
        // as not cleared.
        if (!Singleton<ControlManager>.Instance.tutorial.IsTutorialClear(TUTORIAL_TYPE.TUTORIAL_CONSTELLATION))
        {
            Singleton<ControlManager>.Instance.tutorial.SetTutorial(TUTORIAL_TYPE.TUTORIAL_CONSTELLATION);
            Singleton<ControlManager>.Instance.tutorial.ShowTutorial(TUTORIAL_TYPE.TUTORIAL_CONSTELLATION);
            MonoSingleton<UIManager>.Instance.OpenPopup<UIPopupTutorial>(0.7f, true);
        }
    }
}
