/*
 * Equipment-experience tutorial popup that lifts the centre part of the first unlocked equipment
 * slot out of a temporary item list and frames it with a box. Its coroutine uses two half-second
 * waits: the arrow appears after the first, and the highlighted item is built and revealed after
 * the second. The close button is hooked up last. Only one detached object is kept, and it is
 * destroyed on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTutorialEquipExp : PopupBase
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
	public GameObject m_objBoxItem = null;
	// 부품 루트
	public Transform m_transRootEquipment = null;
	// 아이템 루트
	public Transform m_transRootIcon = null;

	private List<UIReadyEquipItem> m_listEquipmentItem = new List<UIReadyEquipItem>();
	/// <summary>
	/// The moved "Root/center" child. SetBoxSize positions the box on it and RemoveIconItem
	/// destroys it.
	/// </summary>
	private GameObject m_objItem = null;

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
	private void OnCompleteOpenAniamtion()
	{
		SetEquipItem();
	}
	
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
		// The box item stays hidden until the highlight has been built and positioned.
		m_objBoxItem.SetActive(false);

		SetText();
		SetPosition();

		// 팝업 오픈 대기
		yield return new WaitForSeconds(0.5f);
		m_objArrow.SetActive(true);

		// 콘텐츠 오픈 대기
		yield return new WaitForSeconds(0.5f);

		SetEquipItem();
		m_objBoxItem.SetActive(true);

		AddButtonEvent();
	}

	private void SetText()
	{
		m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
		m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tutorial(2)");
		m_textExplainTap.text = Singleton<TranslateManager>.Instance.GetTranslateText("Tap to continue");
	}

	private void SetPosition()
	{
		float textHeight = m_textExplain.preferredHeight;

		m_textExplainTap.transform.localPosition = new Vector3(0f, -(textHeight), 0f);
		m_rectTransContentsPad.sizeDelta = new Vector2(650f, textHeight + 180f);

		float width = Mathf.Min(200f, m_textTitle.preferredWidth);
		m_textTitle.transform.localPosition = new Vector3(m_rectTransTitleIcon.sizeDelta.x / 2f, 0f, 0f);
		m_rectTransTitleIcon.localPosition = new Vector3(-width / 2f, 40f, 0f);
	}

	// 아이템 슬롯 설정
	private void SetEquipItem()
	{
		SetEquip();
		SetHighlightItem();
		SetBoxSize();
		// SetBoxSize needs m_objItem set by SetHighlightItem, and RemoveEquip must come last so
		// the centre child is already out of the item being destroyed.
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
		// Only the first item is used, so at least one equipment entry must be open; with none,
		// indexing the empty list throws.
		Transform transItem = m_listEquipmentItem[0].transform.Find("Root/center");
		transItem.SetParent(m_transRootIcon);
		// The y offset grows in steps of 125 with the open-slot count n: an even n gives 125*n/2 -
		// 62.5, an odd n uses integer division 125*(n/2). So n=4 gives 187.5, n=3 gives 125 and
		// n=1 gives 0.
		transItem.localPosition = new Vector3(0f, (m_listEquipmentItem.Count % 2 == 0) ? ((125f * (m_listEquipmentItem.Count / 2f)) - 62.5f) : (125f * (m_listEquipmentItem.Count / 2)), 0f);
		m_objItem = transItem.gameObject;
	}

	// 부품 제거
	private void RemoveEquip()
	{
		for (int i = 0, max = m_listEquipmentItem.Count; i < max; ++i)
		{
			Destroy(m_listEquipmentItem[i].gameObject);
		}

		m_listEquipmentItem.Clear();
	}

	// 보드 사이즈 설정
	private void SetBoxSize()
	{
		// The item's world position is converted into this popup's local space and written as the
		// box's local position, which lines up when the box is a direct child of the popup.
		m_objBox.transform.localPosition = transform.InverseTransformPoint(m_objItem.transform.position);
	}

	// 아이템 제거
	private void RemoveIconItem()
	{
		Destroy(m_objItem);
	}
	#endregion // Private
}
