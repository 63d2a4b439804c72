/*
 * Purchase popup for the currently selected equipment item. On enable it caches that item, fills
 * in its icon, name and price, and subscribes to coin and equipment changes so the wallet and
 * owned count stay current. Buy compares price to coin and either purchases through the equipment
 * controller or plays a lack-of-coin cue. Exit and the Android back key close the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupBuyItem : PopupBaseAnimation
{
	public Button m_btnExit;
	public Button m_btnBuy;
	public Image m_imgItemIcon;
	public Text m_textName;
	public Text m_textPrice;
	public Text m_TextCoin;
	public Text m_textItemCount;

	public GameObject m_objItemBack;

	public Text m_textEffectPrice;
	public Animator m_animBuyEffect;
	public Animator m_animLackCoin;

	EquipmentData m_eqipmentData;

	public override void AndroidBackKey()
	{
		// Back presses are ignored while the popup is still animating open or is closing.
		if(popupState != POPUP_ANIMATION_STATE.OPEN_COMPLETE)
			return;

		Close();
		base.AndroidBackKey();
	}

	protected override void OnEnable()
	{
		// Starting both animations at normalized time 1 leaves them in their finished pose, so no
		// effect flashes when the popup opens.
		m_animBuyEffect.Play("BuyItemCoinAnimation", -1, 1f);
		m_animLackCoin.Play("LackCoinAnimation", -1, 1f);

		Singleton<DataManager>.Instance.common.eventChangeUICoin.AddListener(SetCoin);
		Singleton<DataManager>.Instance.equipment.eventChangeEquipmentData.AddListener(SetItemCount);
		// SetData must run before SetItemCount, because SetItemCount reads the cached
		// m_eqipmentData.
		SetData();
		SetCoin();
		SetItemCount();

		base.OnEnable();
	}

	protected override void OnDisable()
	{
		Singleton<DataManager>.Instance.common.eventChangeUICoin.RemoveListener(SetCoin);
		Singleton<DataManager>.Instance.equipment.eventChangeEquipmentData.RemoveListener(SetItemCount);

		base.OnDisable();
	}

	protected override void AddButtonEvent()
	{
		m_btnExit.onClick.AddListener(OnClickExit);
		m_btnBuy.onClick.AddListener(OnClickBuy);

		base.AddButtonEvent();
	}

	protected override void RemoveButtonEvent()
	{
		m_btnExit.onClick.RemoveListener(OnClickExit);
		m_btnBuy.onClick.RemoveListener(OnClickBuy);

		base.RemoveButtonEvent();
	}

	void OnClickBuy()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

		// An exact match counts as affordable: price 300 with 300 coins buys.
		if(Singleton<DataManager>.Instance.equipment.selectEquipmentData.price <= Singleton<DataManager>.Instance.common.coin)
		{
			Singleton<ControlManager>.Instance.equipment.BuyEquipmentItem(Singleton<DataManager>.Instance.equipment.selectEquipmentData);
			// Restarting at time 0 replays the purchase effect on each successful buy.
			m_animBuyEffect.Play("BuyItemCoinAnimation", -1, 0f);
		}
		else
		{
			m_animLackCoin.Play("LackCoinAnimation", -1, 0f);
		}
		
	}

	void OnClickExit()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

		Close();
	}

	void SetData()
	{
		m_eqipmentData = Singleton<DataManager>.Instance.equipment.selectEquipmentData;

		SetItemInfo();
	}

	void SetItemInfo()
	{
		// The item backdrop is shown for every item type except LIFE_ADD.
		m_objItemBack.SetActive(m_eqipmentData.itemType != ITEM_TYPE.LIFE_ADD);

		m_imgItemIcon.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, m_eqipmentData.iconName);
		m_imgItemIcon.SetNativeSize();
		m_textName.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_eqipmentData.translate);
		m_textPrice.text = m_eqipmentData.price.ToString();

		// The effect label shows the price as a deduction, e.g. price 300 gives "-300".
		m_textEffectPrice.text = string.Format("-{0}", m_eqipmentData.price);
	}

	void SetCoin()
	{
		// The wallet shows uiCoin, while OnClickBuy checks affordability against coin.
		m_TextCoin.text = Singleton<DataManager>.Instance.common.uiCoin.ToString();
	}

	void SetItemCount()
	{
		m_textItemCount.text = string.Format("x{0}", m_eqipmentData.saveData.itemCount);
	}
}
