/*
 * Equipment tutorial popup that highlights the left part of every unlocked equipment slot. A
 * coroutine started on enable sets the text and layout, then waits half a second. It then builds
 * one pooled item per open equipment entry, moves each item's "Root/left" child under the icon
 * root, sizes the backdrop box and destroys the leftover items. After another half second it shows
 * the arrow and only then hooks up the close button. On disable the moved children are destroyed
 * and the buttons unhooked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTutorialEquip : PopupBase
{
	// 닫기 버튼
	public Button m_btnClose = null;

	// 타이틀 아이콘
	public RectTransform m_rectTransTitleIcon = null;
	// 설명
	public RectTransform m_rectTransContentsPad = null;
	// 타이틀
	public Text m_textTitle = null;
	// 설명
	public Text m_textExplain = null;
	// 설명
	public Text m_textExplainTap = null;
	// 화살표
	public GameObject m_objArrow = null;
	// 배경
	public GameObject m_objBox = null;
	// 배경
	public RectTransform m_rectTransBox = null;
	// 부품 루트
	public Transform m_transRootEquipment = null;
	// 아이템 루트
	public Transform m_transRootIcon = null;

	/// <summary>
	/// Temporary items that live only inside SetEquipItem; RemoveEquip empties the list again.
	/// </summary>
	private List<UIReadyEquipItem> m_listEquipmentItem = new List<UIReadyEquipItem>();
	/// <summary>
	/// Detached "Root/left" children that outlive their items and stay on screen until OnDisable
	/// destroys them.
	/// </summary>
	private List<GameObject> m_listObjItem = new List<GameObject>();

	#region Public
	public override void AndroidBackKey()
	{
		Close();

		base.AndroidBackKey();
	}
	#endregion // Public

	#region UnityFunction
	private void OnEnable()
	{
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.TUTORIAL);
		StartCoroutine(SetTutorial());
	}

	private void OnDisable()
	{
		RemoveIconItem();
		RemoveButtonEvent();
	}
	#endregion // UnityFunction

	#region Private
	private void Close()
	{
		MonoSingleton<UIManager>.Instance.ClosePopup(this);
	}

	protected override void AddButtonEvent()
	{
		m_btnClose.onClick.AddListener(OnClickClose);

		base.AddButtonEvent();
	}

	protected override void RemoveButtonEvent()
	{
		m_btnClose.onClick.RemoveListener(OnClickClose);

		base.RemoveButtonEvent();
	}

	private void OnClickClose()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
		Close();
	}

	private IEnumerator SetTutorial()
	{
		m_objArrow.SetActive(false);
		m_objBox.SetActive(false);

		SetText();
		SetPosition();

		// 팝업 오픈 대기
		yield return new WaitForSeconds(0.5f);

		SetEquipItem();

		// 콘텐츠 오픈 대기
		yield return new WaitForSeconds(0.5f);

		m_objArrow.SetActive(true);

		// Buttons are hooked up only after both waits, so the close button has no listener during
		// the first second; AndroidBackKey does not wait for this.
		AddButtonEvent();
	}

	private void SetText()
	{
		m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
		m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(1)");
		m_textExplainTap.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tap to continue");
	}

	private void SetPosition()
	{
		float textHeight = m_textExplain.preferredHeight;

		m_textExplainTap.transform.localPosition = new Vector3(0f, -(textHeight), 0f);
		m_rectTransContentsPad.sizeDelta = new Vector2(500f, textHeight + 180f);

		// Title width is capped at 200, so a long title moves the icon left by at most 100 units.
		float width = Mathf.Min(200f, m_textTitle.preferredWidth);
		m_textTitle.transform.localPosition = new Vector3(m_rectTransTitleIcon.sizeDelta.x / 2f, 0f, 0f);
		m_rectTransTitleIcon.localPosition = new Vector3(-width / 2f, 40f, 0f);
	}

	// 아이템 슬롯 설정
	private void SetEquipItem()
	{
		m_objBox.SetActive(true);

		SetEquip();
		// Order matters: the children must be moved out before RemoveEquip destroys their items,
		// and SetBoxSize reads the count before the list is cleared.
		SetHighlightItem();
		SetBoxSize();
		RemoveEquip();
	}

	// 부품 오픈
	private void SetEquip()
	{
		for (int i = 0, max = Singleton<DataManager>.Instance.equipment.arrayEquipmentData.Length; i < max; ++i)
		{
			if (Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i].isOpen == true)
			{
				UIReadyEquipItem item = MonoSingleton<PoolingManager>.Instance.PopItem<UIReadyEquipItem>();
				item.transform.SetParent(m_transRootEquipment);
				item.transform.localPosition = Vector3.zero;
				item.transform.localEulerAngles = Vector3.zero;
				item.transform.localScale = Vector3.one;

				item.SetData(Singleton<DataManager>.Instance.equipment.arrayEquipmentData[i], null);
				m_listEquipmentItem.Add(item);
			}
		}
	}

	// 부품에서 배경 루트로 이동
	private void SetHighlightItem()
	{
		for (int i = 0, max = m_listEquipmentItem.Count; i < max; ++i)
		{
			// Each item prefab must contain a "Root/left" path for this lookup to return a
			// transform.
			Transform transItem = m_listEquipmentItem[i].transform.Find("Root/left");
			transItem.SetParent(m_transRootIcon);
			m_listObjItem.Add(transItem.gameObject);
		}
	}

	// 보드 사이즈 설정
	private void SetBoxSize()
	{
		// The box is 135 units tall per open slot, so three open slots give a 150 by 405 box.
		m_rectTransBox.sizeDelta = new Vector2(150f, m_listEquipmentItem.Count * 135f);
	}

	// 부품 제거
	private void RemoveEquip()
	{
		for (int i = 0, max = m_listEquipmentItem.Count; i < max; ++i)
		{

			// Destroying an item also removes everything still under it, but not the child already
			// moved under the icon root.
			Destroy(m_listEquipmentItem[i].gameObject);
		}

		m_listEquipmentItem.Clear();
	}

	// 아이템 제거
	private void RemoveIconItem()
	{
		for (int i = 0, max = m_listObjItem.Count; i < max; ++i)
		{
			Destroy(m_listObjItem[i].gameObject);
		}

		m_listObjItem.Clear();
	}
	#endregion // Private
}
