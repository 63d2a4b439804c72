/*
 * Builds the guide screen from four pooled scroll items and runs its one-time coin bonus. On
 * enable the scene hides the coin effect, sets the top panel to a back button, creates the items
 * once and reuses them on later openings, then translates labels and registers the back button.
 * The reward item's button reports its coin's world position to SelectGuideReward, which grants
 * the bonus, flies coins from that spot, and re-checks the reward item's visibility when the
 * effect completes. The explain and reward items size themselves from their translated text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGuideGameExplainScrollItem : MonoBehaviour
{
    public RectTransform m_rectTransItem;
    public Transform m_transRoot;
    public Image m_imgIcon;
    public Text m_textTitle;
    public Text m_textExplain;

	void OnEnable()
	{
        // SetTranslate must run before SetPosition, because preferredHeight measures the text
        // currently assigned.
        m_imgIcon.SetNativeSize();
        SetTranslate();
        SetPosition();
	}

    void OnDisable()
    {
        
    }

    void SetTranslate()
    {
        m_textTitle.text = string.Format("{0} {1}",
            Singleton<TranslateManager>.Instance.GetTranslateText("Title(1)"),
            Singleton<TranslateManager>.Instance.GetTranslateText("Title(2)"));
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("explain(1)");
    }

    /// <summary>
    /// Stacks the icon, title and explanation downward with gaps of 20 and 10 and a fixed title
    /// height of 46. With an icon 200 high and a 120-high explanation, the title sits at -220, the
    /// explanation at -276, totalHeight is 396 and the item height becomes 496.
    /// </summary>
    void SetPosition()
    {
        float iconHeight = m_imgIcon.sprite.rect.height;
        float titleHeight = 46f;
        float explainHeight = m_textExplain.preferredHeight;

        float totalHeight = iconHeight + titleHeight + explainHeight + 20f + 10f;

        m_textTitle.transform.localPosition = new Vector3(0f, -(iconHeight + 20f), 0f);
        m_textExplain.transform.localPosition = new Vector3(0f, -(iconHeight + 20f + titleHeight + 10f), 0f);

        m_rectTransItem.sizeDelta = new Vector2(100f, totalHeight + 100f);
    }
}
public class UIGuideRewardScrollItem : MonoBehaviour
{
    public RectTransform m_rectTrans;
    public Transform m_transCoin;
    public Text m_textExplain;
    public Text m_textCoinExplain;
    public GameObject m_objReward;
    public Button m_btnGetReward;

    private System.Action<Vector3> m_actionReward;


    /// <summary>
    /// Translation comes before SetPosition so the layout measures the current explanation text.
    /// </summary>
    void OnEnable()
    {
        m_btnGetReward.onClick.AddListener(OnClickReward);
        SetTranslate();
        SetPosition();
    }

    void OnDisable()
    {
        m_btnGetReward.onClick.RemoveListener(OnClickReward);
    }

    public void SetRewardAction(System.Action<Vector3> actionReward)
    {
        m_actionReward = actionReward;
    }

    void OnClickReward()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        if (m_actionReward != null)
            m_actionReward(m_transCoin.position);
    }

    void SetTranslate()
    {
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("explain(3)");
        m_textCoinExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("explain(4)");
    }

    /// <summary>
    /// Places the reward block 100 below the explanation and sizes the item to fit it. An 80-high
    /// explanation puts the block at -180 and makes the height 670.
    /// </summary>
    void SetPosition()
    {
        float explainHeight = m_textExplain.preferredHeight;
        m_objReward.transform.localPosition = new Vector3(0f, -(explainHeight + 100f), 0f);
        m_rectTrans.sizeDelta = new Vector2(100f, explainHeight + 100f + 360f + 130f);
    }
}

public class UISceneGuide : SceneBase
{
    public Transform m_transRootScroll;
    public UIMissionCoinEffect m_coinEffect;
    public Text m_textTitle;
    public Text m_textBack;
    public Button m_btnBack;

    UIGuideGameExplainScrollItem explainScrollItem;
    UIGuideGameElementsScrollItem elementsScrollItem;
    UIGuideContactScrollItem contactScrollItem;
    UIGuideRewardScrollItem rewardScrollItem;

    /// <summary>
    /// Back is shared by the device key, the scene's own button and the top panel's back action.
    /// </summary>
    public override void AndroidBackKey()
    {
        Back();
        base.AndroidBackKey();
    }

    void OnEnable()
    {
        // Hiding the effect on enable and on disable keeps it off until a reward is claimed.
        m_coinEffect.gameObject.SetActive(false);
        SetTopPanale();
        CreateItem();
        SetTranslate();
        AddButtonEvent();
    }

    void OnDisable()
    {
        m_coinEffect.gameObject.SetActive(false);
        RemoveButtonEvent();
    }

    void SetTopPanale()
    {
        MonoSingleton<UITopPanel>.Instance.SetActiveButton(UITopPanel.TOP_PANEL_BUTTON_TYPE.BACK);
        MonoSingleton<UITopPanel>.Instance.SetBackAction(Back);
    }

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
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        Back();
    }

    void Back()
    {
        MonoSingleton<UIManager>.Instance.BackScene();
    }

    /// <summary>
    /// Each item is popped from the pool only while its cached field is null, so repeated openings
    /// reuse the same four objects. SetParent adds each new child last, giving the order explain,
    /// elements, contact, reward.
    /// </summary>
    void CreateItem()
    {
        if (explainScrollItem == null)
        {
            explainScrollItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIGuideGameExplainScrollItem>();
            explainScrollItem.transform.SetParent(m_transRootScroll);
            explainScrollItem.transform.localPosition = Vector3.zero;
            explainScrollItem.transform.localEulerAngles = Vector3.zero;
            explainScrollItem.transform.localScale = Vector3.one;
        }

        if (elementsScrollItem == null)
        {
            elementsScrollItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIGuideGameElementsScrollItem>();
            elementsScrollItem.transform.SetParent(m_transRootScroll);
            elementsScrollItem.transform.localPosition = Vector3.zero;
            elementsScrollItem.transform.localEulerAngles = Vector3.zero;
            elementsScrollItem.transform.localScale = Vector3.one;
        }

        if (contactScrollItem == null)
        {
            contactScrollItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIGuideContactScrollItem>();
            contactScrollItem.transform.SetParent(m_transRootScroll);
            contactScrollItem.transform.localPosition = Vector3.zero;
            contactScrollItem.transform.localEulerAngles = Vector3.zero;
            contactScrollItem.transform.localScale = Vector3.one;
        }

        if (rewardScrollItem == null)
        {
            rewardScrollItem = MonoSingleton<PoolingManager>.Instance.PopItem<UIGuideRewardScrollItem>();
            rewardScrollItem.transform.SetParent(m_transRootScroll);
            rewardScrollItem.transform.localPosition = Vector3.zero;
            rewardScrollItem.transform.localEulerAngles = Vector3.zero;
            rewardScrollItem.transform.localScale = Vector3.one;
            // Only the reward item takes a callback, and it is bound once when the item is
            // created.
            rewardScrollItem.SetRewardAction(SelectGuideReward);
        }
        // The reward entry only shows while the bonus is still unclaimed, checked at every opening.
        rewardScrollItem.gameObject.SetActive(!Singleton<DataManager>.Instance.guide.IsGetReward);

    }

    void SelectGuideReward(Vector3 fromPosition)
    {
        // The bonus is granted before the animation starts; the completion callback then re-reads
        // IsGetReward to decide whether the reward item stays visible.
        Singleton<ControlManager>.Instance.guide.RewardGuideBonus();

        m_coinEffect.gameObject.SetActive(true);
        // 700 coins become 233 flying sprites worth 3 coins each.
        m_coinEffect.SendCoin(fromPosition, 700);
        // Registering the callback after SendCoin still works, because Close runs no sooner than
        // one second after the coroutine starts.
        m_coinEffect.SetOnComplete(() =>
        {
            rewardScrollItem.gameObject.SetActive(!Singleton<DataManager>.Instance.guide.IsGetReward);
        });
    }

    void SetTranslate()
    {
        m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
        m_textBack.text = Singleton<TranslateManager>.Instance.GetTranslateText("BackButton(101)");
    }
}
