/*
 * Builds the contact section of the guide. Each time it is enabled it fills the explanation and
 * thanks texts from translations and sets a fixed contact line. It then stacks the three texts
 * vertically by their preferred heights and resizes the root rect to fit them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuideContactScrollItem : MonoBehaviour
{
    public RectTransform            m_rectTrans;
    public Text                     m_textExplain;
    public Text                     m_textEmail;
    public Text                     m_textThanks;

    private void OnEnable()
    {
        SetTranslate();
        SetPosition();
    }

    private void SetTranslate()
    {
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText("explain(2)");
        m_textEmail.text = "E-mail : support@studio.example";
        m_textThanks.text = Singleton<TranslateManager>.Instance.GetTranslateText("Shop(2)");
    }

    private void SetPosition()
    {
        float explainHeight = m_textExplain.preferredHeight;
        float emailHeight = m_textEmail.preferredHeight;
        float thanksHeight = m_textThanks.preferredHeight;
        m_textEmail.transform.localPosition = new Vector3(0, -(explainHeight + 10), 0);
        m_textThanks.transform.localPosition = new Vector3(0, -(explainHeight + 10 + emailHeight + 50), 0);
        // Height adds the three text heights, gaps of 10 and 50, and 250 of trailing space, with
        // width fixed at 100; for example, heights 80, 20 and 30 give 440.
        m_rectTrans.sizeDelta = new Vector2(100, explainHeight + 10 + emailHeight + 50 + thanksHeight + 250);
    }
}
