/*
 * Runs the shop screen: it shows one UIShopItem per entry of the DataManager shop data, passes
 * purchases to InAppManager by item id, and grants coins after a successful rewarded ad. Item
 * views are instantiated once and kept, so later enables only refresh their data. Each enable also
 * records a shop visit for missions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class UISceneShop : SceneBase
{
    public Button m_BtnSpecial;
    public Button m_btnShowAd;
    public Button m_btnBack;
    public Transform m_transRootShopItem;
    public Text m_textSpecialOffer;
    public Text m_textBack;

    /// <summary>
    /// Views persist across enables, and the list only grows.
    /// </summary>
    private List<UIShopItem> m_listShopItem = new List<UIShopItem>();
    public override void AndroidBackKey()
    {
        Close();
        base.AndroidBackKey();
    }
    private void OnEnable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(new UnityAction(SetTranslate));
        // Counts as a visit every time the screen is enabled.
        Singleton<ControlManager>.Instance.mission.VisitPage(MISSION_DETAIL_TYPE.VISIT_SHOP);
        AddButtonEvent();
        SetTopPanale();
        SetData();
        SetTranslate();
    }
    private void OnDisable()
    {
        Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(new UnityAction(SetTranslate));
        RemoveButtonEvent();
    }
    private void SetTopPanale()
    {
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(Close);
    }
    private void AddButtonEvent()
    {
        m_BtnSpecial.onClick.AddListener(OnClickSpecialOffer);
        m_btnShowAd.onClick.AddListener(OnClickShowAD);
        m_btnBack.onClick.AddListener(OnClickBack);
    }
    private void RemoveButtonEvent()
    {
        m_BtnSpecial.onClick.RemoveListener(OnClickSpecialOffer);
        m_btnShowAd.onClick.RemoveListener(OnClickShowAD);
        m_btnBack.onClick.RemoveListener(OnClickBack);
    }
    private void OnClickSpecialOffer()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        MonoSingleton<UIManager>.Instance.OpenScene<UISceneSpecialShop>();
    }
    private void OnClickShowAD()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        // The result action is set before ShowRewarded. Only success grants the 300 coins, both to
        // the stored total and to the on-screen coin display.
        AdManager.Instance.SetShowResultAction( (bool success) =>
        {
            if (success) 
            {
                Singleton<ControlManager>.Instance.common.AddCoin(300);
                Singleton<ControlManager>.Instance.common.AddUICoin(300);
            }
        });
        AdManager.Instance.ShowRewarded();
    }
    private void OnClickBack()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        Close();
    }
    private void Close()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }
    private void SetData()
    {
        CreateShopItem();
        SetItemData();
    }
    private void CreateShopItem()
    {
        // Creates views only for the shortfall. For example, with 6 shop entries and 0 views, 6
        // are made; on the next enable none are.
        while(m_listShopItem.Count < Singleton<DataManager>.Instance.shop.m_arrayShopData.Length)
        {
            UIShopItem item = Instantiate(Resources.Load<GameObject>("UIShopItem")).GetComponent<UIShopItem>();
            item.transform.SetParent(m_transRootShopItem);
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            m_listShopItem.Add(item);
        }
    }
    private void SetItemData()
    {
        // Indexes views by shop-data position. This is valid because CreateShopItem has just made
        // the view count at least the data length.
        for(int i = 0, count = Singleton<DataManager>.Instance.shop.m_arrayShopData.Length; i < count; ++i)
        {
            m_listShopItem[i].SetData(Singleton<DataManager>.Instance.shop.m_arrayShopData[i], BuyItem);
        }
    }
    private void BuyItem(ShopItemData shopData)
    {
        // Only the shop entry's id is passed on to the purchase call.
        InAppManager.Instance.Puchase(shopData.id);
    }
    private void SetTranslate()
    {
        m_textSpecialOffer.text = Singleton<TranslateManager>.Instance.GetTranslateText("Shop(5)");
        m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
    }
}
