/*
 * Displays one regular shop entry and forwards clicks on its buy button to the callback SetData
 * last stored, together with the stored entry. SetData switches the layout by item type. Coin
 * entries show the coin group with icon, badges, amounts and price. Ad-removal entries show the ad
 * group with a translated label and price. The buy listener is added on enable and removed on
 * disable, separately from SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI상점 아이템 스크립트
/// </summary>
public class UIShopItem : MonoBehaviour
{
    public GameObject     m_objCoin;
    public GameObject     m_objRemoveAD;
    public Button         m_btnBuy;

    public Image          m_imgCoin;
    public Sprite[]       m_arraySpriteCoin;
    public Text           m_textCoin;
    public Text			m_textBonus;
    public Text			m_textPrice;

    public Text			m_textRemoveAD;

    public GameObject     m_objHot;
    public GameObject     m_objBest;

    /// <summary>
    /// Set by SetData and handed back unchanged to the buy callback on each click.
    /// </summary>
    ShopItemData            m_shopItemData;
    UnityAction<ShopItemData>  m_actionBuy;

    //=====================================================================================
    //이벤트 설정
    //=====================================================================================
    void OnEnable()
    {
        AddButtonEvent();
    }
    void OnDisable()
    {
        RemoveButtonEvent();
    }
    void AddButtonEvent()
    {
        m_btnBuy.onClick.AddListener(OnClickBuy);
    }
    void RemoveButtonEvent()
    {
        m_btnBuy.onClick.RemoveListener(OnClickBuy);
    }
    void OnClickBuy()
	{
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        // Before SetData has run no callback is stored, so a click only plays the sound.
        if (m_actionBuy != null)
        {
            m_actionBuy(m_shopItemData);
        }
    }

    //=====================================================================================
    //UI
    //=====================================================================================
    //데이터 설정 
    public void SetData(ShopItemData shopItemData, UnityAction<ShopItemData> actionBuy)
    {
        m_shopItemData = shopItemData;
        m_actionBuy = actionBuy;

        // Any type other than COINGET and REMOVEADS hides both groups but still takes the else
        // branch below and fills the coin icon and texts.
        m_objCoin		.SetActive(m_shopItemData.itemType == SHOP_ITEM_TYPE.COINGET);
        m_objRemoveAD	.SetActive(m_shopItemData.itemType == SHOP_ITEM_TYPE.REMOVEADS);

        if (m_shopItemData.itemType == SHOP_ITEM_TYPE.REMOVEADS)
        {
            SetRemoveAD();
        }
        else
        {
            SetIcon();
            SetText();
        }
    }

    //아이콘 설정
    private void SetIcon()
    {
        // index is 1-based here: index 1 uses sprite element 0, so index 5 needs at least five
        // sprites.
        m_imgCoin.sprite = m_arraySpriteCoin[m_shopItemData.index - 1];
        m_imgCoin.SetNativeSize();

        // Index 3 shows the hot badge and index 5 the best badge; every other index hides both.
        m_objHot.SetActive(m_shopItemData.index == 3);
        m_objBest.SetActive(m_shopItemData.index == 5);
    }

    //텍스트 설정
    private void SetText()
    {
        // n0 adds group separators and no decimals in the current culture; for example, 12500
        // becomes 12,500 under an English culture.
        m_textCoin.text     = string.Format("{0:n0}", m_shopItemData.totalCoins);
        // A bonusPercent of 20 shows as "+ 20%".
        m_textBonus.text    = string.Format("+ {0}%", m_shopItemData.bonusPercent);
        m_textPrice.text    = m_shopItemData.strPrice;
    }

    //광고제거 - 텍스트 설정
    private void SetRemoveAD()
	{
        m_textRemoveAD.text = Singleton<TranslateManager>.Instance.GetTranslateText("Shop(1)");
        // m_textPrice is used by both layouts, so both branches set it.
        m_textPrice.text    = m_shopItemData.strPrice;
    }
}
