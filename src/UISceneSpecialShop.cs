/*
 * Shows the special shop screen and sends a purchase request when an item is bought. While the
 * screen is enabled it listens to the shop data's special-shop change event and wires its own back
 * button and the shared top panel so both return to the previous scene. It fills one
 * UISpecialShopItem per special shop entry and sets the translated text. Every item gets BuyItem
 * as its buy callback, so a buy click on any item ends in an in-app purchase request for that
 * entry's id. OnDisable removes exactly what OnEnable adds, so the two must stay matched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI특별 상점 캔버스
/// </summary>
public class UISceneSpecialShop : SceneBase
{
    public Button      		m_btnBack;                	//그만하기
    public Text				m_textBack;					//그만하기 텍스트

    /// <summary>
    /// Slots are filled by position from the special shop data array, so this array needs at least
    /// as many elements as that data array has entries.
    /// </summary>
    public UISpecialShopItem[] m_arrayShopItem;       	//특별 구매 이벤트

    //=====================================================================================
    //AndroidBackKey
    //=====================================================================================
    public override void AndroidBackKey()
    {
        // Returns to the previous scene through Close, then runs the base scene's own back-key
        // handling.
        Close();
        base.AndroidBackKey();
    }

    //=====================================================================================
    //이벤트 시스템
    //=====================================================================================
    void OnEnable() 
	{
        // Subscribing SetData here redraws the items whenever the special shop data changes while
        // the screen is shown. The matching RemoveListener in OnDisable keeps a disabled screen
        // from redrawing.
        Singleton<DataManager>.Instance.shop.m_eventChangeSpecialShop.AddListener(SetData);

        AddButtonEvent();
        // The top panel is shared, so its buttons and back action are set again on every enable.
        // Its back button and this screen's own back button both end in the same BackScene call.
        SetTopPanale();
        SetData();
        SetTranslate();
    }
	void OnDisable() 
	{
        Singleton<DataManager>.Instance.shop.m_eventChangeSpecialShop.RemoveListener(SetData);

        RemoveButtonEvent();
    }

    //=====================================================================================
    //상단 패널
    //=====================================================================================
    //상단 패널 설정
    private void SetTopPanale()
	{
        // BACK | COIN combines the flag values 1 and 4 into 5, so SetActiveButton shows both the
        // back and coin buttons.
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK | UITopPanel.TOP_PANEL_BUTTON_TYPE.COIN);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(Close);
    }

    //=====================================================================================
    //이벤트
    //=====================================================================================
    //클릭 이벤트 설정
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
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        Close();
    }

    //-------------------------------------------------------------------------------------
    //닫기
    void Close()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }

    //=====================================================================================
    //데이터 설정 
    //=====================================================================================
    //전체 데이터 설정 
	private void SetData()
	{
		SetItemData();
	}

	//아이템 설정 
	private void SetItemData()
	{
		// The loop count comes from the data array, not from m_arrayShopItem. For example, 3 data
		// entries fill slots 0 to 2 and leave any later slots untouched.
		for (int i = 0, count = Singleton<DataManager>.Instance.shop.m_arraySpecialShopData.Length; i < count; i++)
		{
			m_arrayShopItem[i].SetData(Singleton<DataManager>.Instance.shop.m_arraySpecialShopData[i], BuyItem);
		}
	}

    //아이템 구매 이벤트
    private void BuyItem(ShopItemData shopData)
	{
		// Only the entry's id reaches the in-app purchase call; nothing here waits for or handles
		// its result.
		InAppManager.Instance.Puchase(shopData.id);
    }

    //=====================================================================================
    //텍스트 번역
    //=====================================================================================
    private void SetTranslate()
	{
		// The key string is passed as is; the top panel looks up its back label with the same key.
		m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
	}
}
