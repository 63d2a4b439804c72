/*
 * Shows the goal popup for the currently selected chapter and level. Awake builds two target rows
 * once from a Resources prefab. Every OnEnable refills the chapter name, level label, explanation
 * and both mission rows from DataManager and the CommonData selection. When the open animation
 * finishes the popup calls Close at once, so it stays up only as long as the inherited open
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupTarget : PopupBaseAnimation
{
	public Text m_textChapterName = null;
	public Text m_textLevel = null;
	public Transform m_transRootTarget = null;
	public Text m_textExplain = null;

	/// <summary>
	/// There are always two rows, filled from missionData1 and missionData2 in that order; Awake
	/// creates them before OnEnable first fills them.
	/// </summary>
	private UITargetItem[] m_arrayTarget = null;

	#region UnityFuntion
	private void Awake()
	{
		CreateTarget();
	}
	#endregion // UnityFuntion

	#region Public
	public override void AndroidBackKey()
	{
		base.AndroidBackKey();
	}
	#endregion // Public

	#region Private
	protected override void OnCompleteOpenAniamtion()
	{
		base.OnCompleteOpenAniamtion();

		// Closing right after opening makes this a brief notice: it shows while the open animation
		// plays, then starts closing itself.
		Close();
	}

	protected override void OnCompleteCloseAniamtion()
	{
		base.OnCompleteCloseAniamtion();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		SetData();
	}

	private void CreateTarget()
	{
		m_arrayTarget = new UITargetItem[2];

		for (int i = 0, max = m_arrayTarget.Length; i < max; ++i)
		{
			m_arrayTarget[i] = Instantiate(Resources.Load<GameObject>("UITargetItem")).GetComponent<UITargetItem>();

			m_arrayTarget[i].transform.SetParent(m_transRootTarget);
			// Rows stack 70 units apart around the root, so row 0 sits at y=35 and row 1 at y=-35.
			m_arrayTarget[i].transform.localPosition = new Vector3(0, 35f - (70f * i), 0);
			m_arrayTarget[i].transform.localEulerAngles = Vector3.zero;
			m_arrayTarget[i].transform.localScale = Vector3.one;
		}
	}

	private void SetData()
	{
		ChapterData chapterData = Singleton<DataManager>.Instance.stage.GetChapterDataByIndex(CommonData.m_selectChapter);

		m_textChapterName.text = Singleton<TranslateManager>.Instance.GetTranslateText(chapterData.translate);

		LevelData levelData = Singleton<DataManager>.Instance.stage.GetLevelData(CommonData.m_selectChapter, CommonData.m_selectLevel);
		m_textLevel.text = string.Format("{0} {1}", Singleton<TranslateManager>.Instance.GetTranslateText("Level"), levelData.index);
		m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Goal(7)");

		m_arrayTarget[0].SetData(Singleton<DataManager>.Instance.ingame.missionData1);
		m_arrayTarget[1].SetData(Singleton<DataManager>.Instance.ingame.missionData2);
	}
	
	private void InvokeClose()
	{
		Close();
	}

	private void PlayTargetSound()
	{
		SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.POPUP_TARGET);
	}
	#endregion // Private
}
