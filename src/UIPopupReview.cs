/*
 * Shows a translated review prompt with OK and Later buttons, and sizes its panel around the
 * height of the explanation text. Enabling plays a sound, fills and lays out the text, then hooks
 * up the buttons. Either button closes the popup through UIManager. Disabling runs and then clears
 * the tutorial completion callback held by DataManager, then unhooks the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopupReview : PopupBase
{
    public Button m_btnOK = null;
    public Button m_btnLater = null;

    public Transform m_transTitle = null;
    public Transform m_transButton = null;
    public RectTransform m_rectTransTitleIcon = null;
    public RectTransform m_rectTransContentsPad = null;

    public Text m_textTitle = null;
    public Text m_textExplain = null;
    public Text m_textOK = null;
    public Text m_textLater = null;

    public override void AndroidBackKey()
    {
        base.AndroidBackKey();
    }

    void OnEnable()
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.TUTORIAL);
        SetTutorial();
        AddButtonEvent();
    }

    void OnDisable()
    {
        // The callback is run once and then set to null, so a later disable does not run it again
        // unless it is assigned anew. A null callback is skipped.
        if (Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial != null)
        {
            Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial();
        }

        Singleton<DataManager>.Instance.tutorial.actionCompleteTutorial = null;

        RemoveButtonEvent();
    }

    void Close()
    {
        MonoSingleton<UIManager>.Instance.ClosePopup(this);
    }

    protected override void AddButtonEvent()
    {
        this.m_btnOK.onClick.AddListener(OnClickOK);
        this.m_btnLater.onClick.AddListener(OnClickLater);

        base.AddButtonEvent();
    }

    protected override void RemoveButtonEvent()
    {
        this.m_btnOK.onClick.RemoveListener(OnClickOK);
        this.m_btnLater.onClick.RemoveListener(OnClickLater);

        base.RemoveButtonEvent();
    }

    void OnClickOK()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);

        // Opens the fixed market URL with Application.OpenURL, then closes the popup.
        Application.OpenURL("market://details?id=com.lanvanex.brickbreaker");

        Close();
    }

    void OnClickLater()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);

        Close();
    }

    void SetTutorial()
    {
        // SetText must run before SetPosition, because the layout reads the preferred sizes of the
        // text just set.
        SetText();
        SetPosition();
    }

    void SetText()
    {
        this.m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText("Settings(9)");
        this.m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("Review");
        this.m_textOK.text = Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
        this.m_textLater.text = Singleton<TranslateManager>.Instance.GetTranslateText("Later");
    }

    void SetPosition()
    {
        // The layout is derived from the explanation height. With a height of 200, the title goes
        // to y = 100 + 155 = 255, the buttons to y = -(100 + 40) = -140, and the pad becomes 650
        // by 500.
        float contentsHeight = m_textExplain.preferredHeight;

        m_transTitle.localPosition = new Vector3(0, (contentsHeight / 2f) + 75f + 80f, 0);
        m_transButton.localPosition = new Vector3(0, -(contentsHeight / 2f + 40f), 0);
        m_rectTransContentsPad.sizeDelta = new Vector2(650, contentsHeight + 150f + 150f);

        m_textExplain.transform.localPosition = new Vector3(0, 75, 0);

        // For a title 300 wide and an icon 60 wide, the title text moves to x 30 and the icon to x
        // -150.
        float titleWidth = m_textTitle.preferredWidth;
        m_textTitle.transform.localPosition = new Vector3(m_rectTransTitleIcon.sizeDelta.x / 2, 0, 0);
        m_rectTransTitleIcon.localPosition = new Vector3((titleWidth / 2f) * -1, 40, 0);
    }
}
