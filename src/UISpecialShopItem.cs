/*
 * Displays one special shop entry. SetData stores the entry and a buy callback, then picks bonus
 * and coin sprites by index and fills the name, coin count, price and remaining-purchase text. The
 * buy button is wired on enable and unwired on disable, and hands the stored entry to that
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// UI특별 상점 아이템 스크립트
/// </summary>
public class UISpecialShopItem : MonoBehaviour
{
	public Button		m_btnBuy;   				//구매 버튼

    public Image          m_imgBonus;             //보너스 텍스트 이미지
    public Sprite[]       m_arraySpriteBonus;     //보너스 텍스트 이미지 목록

    public Text			m_textName;					//이름
    public Image			m_imgCoin;					//코인 이미지
    public RectTransform	m_rectCoinImage;			//코인 이미지 사이즈
    public Sprite[]		m_arraySpriteCoin;			//코인 이미지 목록
    public Text		    m_textCoin;					//코인 갯수
    public Text			m_textPrice;				//가격
    public Text			m_textPurchaseCount;		//구입 횟수 

    /// <summary>
    /// Null until SetData runs; OnClickBuy skips the call while it is null.
    /// </summary>
    UnityAction<ShopItemData>  m_actionBuy;
    ShopItemData			m_shopData;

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

        if (m_actionBuy != null)
		{
            m_actionBuy(m_shopData);
        }
    }

    //=====================================================================================
    //UI
    //=====================================================================================
    //데이터 설정
    public void SetData(ShopItemData shopData, UnityAction<ShopItemData> actionBuy)
	{
		m_shopData		= shopData;
		m_actionBuy		= actionBuy;
        
        SetImage();
		SetText();
	}

    //이미지 설정
    private void SetImage()
	{
		// Special entries start at index 101, so index 101 maps to element 0 and 103 to element 2
		// of both sprite arrays.
		m_imgBonus.sprite = m_arraySpriteBonus[m_shopData.index - 101];

		m_imgCoin.sprite = m_arraySpriteCoin[m_shopData.index - 101];
        // Only the bonus image takes its native size; the coin image is sized through its
        // RectTransform on the next line.
        m_imgBonus.SetNativeSize();
		// The coin is drawn at 125 percent of its sprite's pixel rect; for example, a 100 by 80
		// sprite gets a 125 by 100 size delta.
		m_rectCoinImage.sizeDelta = new Vector2(m_imgCoin.sprite.rect.width * 1.25f, m_imgCoin.sprite.rect.height * 1.25f);
	}

    //텍스트 설정
    private void SetText()
	{
		m_textName				.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_shopData.translate);
		// The inner format adds group separators and the outer one prefixes x; for example, 5000
		// becomes x5,000 under an English culture.
		m_textCoin				.text = string.Format("x{0}", string.Format("{0:n0}", m_shopData.totalCoins));
		m_textPrice				.text = m_shopData.strPrice;
        // The remaining count is 3 minus buyCount, so with buyCount 1 the text is the translated
        // label followed by 2.
        m_textPurchaseCount     .text = string.Format("{0} {1}", Singleton<TranslateManager>.Instance.GetTranslateText("Shop(9)"), 3 - m_shopData.saveData.buyCount);
    }
}
