/*
 * Runs the shared top bar used by scenes such as the special shop. It shows the coin count and the
 * translated back label, and refreshes them from DataManager's coin and language events while
 * enabled. Scenes choose which buttons are visible with SetActiveButton and supply the back
 * behaviour with SetBackAction. The coin button opens the shop scene whichever scene set up the
 * bar. Listeners added in OnEnable are removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI상단 패널
/// </summary>
public class UITopPanel : MonoSingleton<UITopPanel>
{
    public Button         m_btnCoin;              //코인버튼
    public Button         m_btnBack;              //닫기버튼
    public Text           m_TextCoin;             //코인
    public Text           m_textBack;             //닫기버튼 텍스트

    /// <summary>
    /// Holds only the most recent action given to SetBackAction. Until one is set, the back button
    /// only plays a sound.
    /// </summary>
    UnityAction m_actionClickBack;                          //닫기버튼 액션

    //=====================================================================================
    //상단 버튼 타입
    //=====================================================================================
    public enum TOP_PANEL_BUTTON_TYPE
    {
        NONE    = 0,
        BACK    = 1,
        COIN    = 4,
    }

    //=====================================================================================
    //이벤트 시스템
    //=====================================================================================
    void OnEnable()
    {
        Singleton<DataManager>.Instance.common.eventChangeUICoin.AddListener(SetCoin);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);

        // Initial values are written here so the bar is current without waiting for an event.
        SetCoin();
        AddButtonEvent();
        SetTranslate();
    }
    void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeUICoin.RemoveListener(SetCoin);
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);

        RemoveButtonEvent();
    }

    //버튼 클릭 이벤트 등록
    void AddButtonEvent()
    {
        m_btnCoin.onClick.AddListener(OnClickCoin);
        m_btnBack.onClick.AddListener(OnClickBack);
    }
    //버튼 클릭 이벤트 해제
    void RemoveButtonEvent()
    {
        m_btnCoin.onClick.RemoveListener(OnClickCoin);
        m_btnBack.onClick.RemoveListener(OnClickBack);
    }
    //코인 버튼 클릭 이벤트
    void OnClickCoin()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // Opens the regular shop regardless of which scene configured the bar.
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneShop>();
    }
    //닫기 버튼 클릭 이벤트
    void OnClickBack()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        if (m_actionClickBack != null)
        {
            m_actionClickBack();
        }
    }

    //=====================================================================================
    //UI
    //=====================================================================================
    //상단 코인 설정
    private void SetCoin()
    {
        // Shows the raw uiCoin value with ToString, without the group separators used by the shop
        // items.
        m_TextCoin.text = Singleton<DataManager>.Instance.common.uiCoin.ToString();
    }

    //버튼 타입 설정
    public void SetActiveButton(TOP_PANEL_BUTTON_TYPE type)
    {
        // Each button checks its own bit. With BACK alone (1), 4 & 1 is 0, so the coin button
        // hides and the back button shows; NONE hides both.
        m_btnCoin.gameObject.SetActive((TOP_PANEL_BUTTON_TYPE.COIN & type) != TOP_PANEL_BUTTON_TYPE.NONE);
        m_btnBack.gameObject.SetActive((TOP_PANEL_BUTTON_TYPE.BACK & type) != TOP_PANEL_BUTTON_TYPE.NONE);
    }

    //닫기 버튼 클릭 설정
    public void SetBackAction(UnityAction actionClickBack)
    {
        // Overwrites rather than adds, so passing null leaves the back button with only its click
        // sound.
        m_actionClickBack = actionClickBack;
    }

    //=====================================================================================
    //텍스트 번역
    //=====================================================================================
    private void SetTranslate()
	{
        m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
    }
}
