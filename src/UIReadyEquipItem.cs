/*
 * Drives one equipment slot on the ready screen. SetData stores the EquipmentData and a selection
 * callback, then draws the icon, the selected state, the count, the texts and the experience pips.
 * While enabled, the slot listens for equipment changes (which refresh only the selection and
 * count) and for language changes, and it wires its equip and ad buttons. Pressing equip passes
 * the stored data to the callback. Pressing the ad button requests a rewarded ad from AdManager,
 * and a successful result grants the item through ControlManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class UIReadyEquipItem : MonoBehaviour
{
	public Button m_btnEquipe;
	public Button m_btnAD;
	public GameObject m_objCheck;
	public GameObject m_objPlus;
	public Image m_imgPad;
	public GameObject m_objItemBack;
	public Sprite m_spriteNonSelectPad;
	public Sprite m_spriteSelectPad;

	public Image m_imgIcon;
	public Text m_textCount;
	public Text m_textName;
	public Text m_textExplain;
	public Text text_expValue;

	public GameObject[] m_arrayExpItem;
	/// <summary>
	/// The owner supplies this callback in SetData. It is invoked with m_eqipmentData when equip is
	/// clicked, and skipped if null.
	/// </summary>
	UnityAction<EquipmentData> m_actionSelect;

	EquipmentData m_eqipmentData;
	private void OnEnable()
	{
		Singleton<DataManager>.Instance.equipment.eventChangeEquipmentData.AddListener(RefreshData);
		Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);

		AddButtonEvent();
	}

	private void OnDisable()
	{
		Singleton<DataManager>.Instance.equipment.eventChangeEquipmentData.RemoveListener(RefreshData);
		Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);

		RemoveButtonEvent();
	}

	void AddButtonEvent()
	{
		m_btnEquipe.onClick.AddListener(OnClickEquipment);
		m_btnAD.onClick.AddListener(OnClickShowAD);
	}

	void RemoveButtonEvent()
	{
		m_btnEquipe.onClick.RemoveListener(OnClickEquipment);
		m_btnAD.onClick.RemoveListener(OnClickShowAD);
	}

	void OnClickEquipment()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

		if (m_actionSelect != null)
		{
			m_actionSelect(m_eqipmentData);
		}
	}

	void OnClickShowAD()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

		// The result action is set before the ad is shown. It grants the item only when the ad
		// rewards.
		AdManager.Instance.SetShowResultAction(
			(bool success) =>
			{
				if (success)
					Singleton<ControlManager>.Instance.equipment.ShowADEquipmentItem(m_eqipmentData);
			});
		AdManager.Instance.ShowRewarded();
	}

	public void SetData(EquipmentData eqipmentData, UnityAction<EquipmentData> actionSelect)
	{
		m_eqipmentData = eqipmentData;
		m_actionSelect = actionSelect;

		SetEquipmentIconText();
		SetSelectItem();
		SetItemCount();
		SetTranslate();
		SetExp();
	}

	void SetEquipmentIconText()
	{
		m_imgIcon.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, m_eqipmentData.iconName);
		m_imgIcon.SetNativeSize();
		
		m_objItemBack.SetActive(!(m_eqipmentData.itemType == ITEM_TYPE.LIFE_ADD));
	}

	/// <summary>
	/// Reads m_eqipmentData, so it depends on SetData having already stored the equipment.
	/// </summary>
	void RefreshData()
	{
		SetSelectItem();
		SetItemCount();
	}

	void SetSelectItem()
	{
		// isApply drives both the check mark and the pad sprite, so the two always agree.
		m_objCheck.SetActive(m_eqipmentData.isApply);
		m_imgPad.sprite = m_eqipmentData.isApply ? m_spriteSelectPad : m_spriteNonSelectPad;
	}

	void SetItemCount()
	{
		// A count of zero shows no number and shows the plus marker instead. A count of 3 shows x3
		// and hides the plus.
		m_textCount.text = m_eqipmentData.saveData.itemCount == 0 ? string.Empty : string.Format("x{0}", m_eqipmentData.saveData.itemCount);
		m_objPlus.SetActive(m_eqipmentData.saveData.itemCount == 0);
	}

	void SetExp()
    {
        // Pips whose index is below the saved exp are lit, so exp 2 lights pips 0 and 1. The
        // displayed maximum is fixed at 5, whatever the length of m_arrayExpItem.
        for (int i = 0, max = m_arrayExpItem.Length; i < max; ++i)
        {
			m_arrayExpItem[i].SetActive((i < m_eqipmentData.saveData.exp));
        }

		text_expValue.text = string.Format("{0}/{1}", m_eqipmentData.saveData.exp, 5);
	}

	void SetTranslate()
	{
		m_textName.text = Singleton<TranslateManager>.Instance.GetTranslateText(m_eqipmentData.translate);
		m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Equip(2)");
	}
}
