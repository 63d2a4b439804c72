/*
 * Panel that offers to spend the player's minerals on the current constellation. Each time it is
 * enabled it shows the mineral count from DataManager, fills the localized labels and wires the OK
 * and Later buttons; OnDisable undoes both subscriptions. Each button plays a sound and then runs
 * the callback the owning scene passed through SetAction, so nothing beyond the sound happens
 * until SetAction has been called. While the panel is enabled, the labels are refreshed again
 * whenever the language-change event fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIConstellationEnableMineral : MonoBehaviour
{	
	public Text                 m_textMineral;
	public Text                 m_textMineralCount;
	public Text                 m_textExplain;
	public Text                 m_textOK;
	public Text                 m_textLater;
	public Button               m_btnOK;
	public Button               m_btnLater;

	/// <summary>
	/// Callbacks supplied by SetAction; while null, the matching button only plays its sound.
	/// </summary>
	private UnityAction         m_actionOK;
	private UnityAction         m_actionLater;
	
	private void OnEnable()
    {
		// Subscribed here and removed in OnDisable, so a hidden panel stops reacting to language
		// changes.
		Singleton<DataManager>.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
        SetMineral();
		SetTranslate();
		AddButtonEvent();
    }

    private void OnDisable()
    {
		Singleton<DataManager>.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
		RemoveButtonEvent();
    }

	private void AddButtonEvent()
    {
		m_btnOK.onClick.AddListener(OnClickOK);
		m_btnLater.onClick.AddListener(OnClickLater);
    }

	private void RemoveButtonEvent()
    {
		m_btnOK.onClick.RemoveListener(OnClickOK);
		m_btnLater.onClick.RemoveListener(OnClickLater);
    }

	private void OnClickOK()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.OK);
        if (m_actionOK != null)
        {
            m_actionOK();
        }
    }

	private void OnClickLater()
    {
        SoundManager.Instance.PlayUISound(SoundManager.SOUND_UI_TYPE.CANCEL);
        if (m_actionLater != null)
        {
            m_actionLater();
        }
    }

    public void SetAction(UnityAction actionOK, UnityAction actionLater)
    {
        m_actionOK = actionOK;
        m_actionLater = actionLater;
    }

    private void SetMineral()
    {
        // Read only on enable, so the count shown does not update while the panel stays open; for
        // example, 12 minerals shows as "x12".
        m_textMineralCount.text = string.Format("x{0}", Singleton<DataManager>.Instance.common.mineral);
    }

	private void SetTranslate()
    {
        m_textMineral.text =        Singleton<TranslateManager>.Instance.GetTranslateText("IngameItem(17)");
        m_textExplain.text =        Singleton<TranslateManager>.Instance.GetTranslateText("Constellation(3)");
        m_textOK.text =             Singleton<TranslateManager>.Instance.GetTranslateText("Ok");
        m_textLater.text =          Singleton<TranslateManager>.Instance.GetTranslateText("Later");
    }
}
