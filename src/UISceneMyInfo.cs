/*
 * Runs the player info scene. On enable it reports the page visit to the mission system,
 * translates the back label, wires the back button and top panel, and creates the three section
 * prefabs under m_transRootScroll. Each section is created once and kept in a private field, and
 * each fills itself in its own OnEnable. The back button, the top panel's back and the Android
 * back key all call Close, which returns to the previous scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UISceneMyInfo : SceneBase
{
    public Button m_btnBack;
    public Text m_textBack;

    public Transform m_transRootScroll;

	private UIMyInfoMyItemsScrollItem myItemScrollItem;
	private UIMyInfoMyInfoScrollItem myInfoScrollItem;
	private UIMyInfoConstellationScrollItem myCOnstellationItem;

    public override void AndroidBackKey()
    {
        Close();

        base.AndroidBackKey();
    }

    void OnEnable()
	{
		// Every enable counts as a visit for the VISIT_MYPAGE mission detail.
		Singleton<ControlManager>.Instance.mission.VisitPage(MISSION_DETAIL_TYPE.VISIT_MYPAGE);
		SetTranslate();

		AddButtonEvent();
		CreateScrollItem();

		SetTopPanale();
	}

	void OnDisable()
	{
		RemoveButtonEvent();
	}

	void SetTopPanale()
	{
		MonoSingleton<UITopPanel>.Instance.SetActiveButton(
			UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);

		MonoSingleton<UITopPanel>.Instance.SetBackAction(
			Close);
	}

	void AddButtonEvent()
	{
		this.m_btnBack.onClick.AddListener(OnClickBack);
	}

	void RemoveButtonEvent()
	{
		this.m_btnBack.onClick.RemoveListener(OnClickBack);
	}

	void OnClickBack()
	{
		SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);

		Close();
	}

	void Close()
	{
		MonoSingleton<UIManager>.Instance.BackScene();
	}

	#region Setting
	/// <summary>
	/// Each section is instantiated only while its field is null, so repeated enables do not create
	/// duplicates.
	/// </summary>
	void CreateScrollItem()
	{
		if (myItemScrollItem == null)
		{
			myItemScrollItem = GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoMyItemsScrollItem")).GetComponent<UIMyInfoMyItemsScrollItem>();
			myItemScrollItem.transform.SetParent(this.m_transRootScroll);
			myItemScrollItem.transform.localPosition = Vector3.zero;
			myItemScrollItem.transform.localEulerAngles = Vector3.zero;
			myItemScrollItem.transform.localScale = Vector3.one;
		}

		if (myInfoScrollItem == null)
		{
			myInfoScrollItem = GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoMyInfoScrollItem")).GetComponent<UIMyInfoMyInfoScrollItem>();
			myInfoScrollItem.transform.SetParent(this.m_transRootScroll);
			myInfoScrollItem.transform.localPosition = Vector3.zero;
			myInfoScrollItem.transform.localEulerAngles = Vector3.zero;
			myInfoScrollItem.transform.localScale = Vector3.one;
			// On the first call, the sections end up ordered items, info, constellation under
			// m_transRootScroll.
			myInfoScrollItem.transform.SetAsLastSibling();
		}

		if (myCOnstellationItem == null)
        {
			myCOnstellationItem = GameObject.Instantiate(Resources.Load<GameObject>("UIMyInfoConstellationScrollItem")).GetComponent<UIMyInfoConstellationScrollItem>();
			myCOnstellationItem.transform.SetParent(this.m_transRootScroll);
			myCOnstellationItem.transform.localPosition = Vector3.zero;
			myCOnstellationItem.transform.localEulerAngles = Vector3.zero;
			myCOnstellationItem.transform.localScale = Vector3.one;
			myCOnstellationItem.transform.SetAsLastSibling();
		}
    }
	#endregion

	void SetTranslate()
	{
		this.m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
	}

}
