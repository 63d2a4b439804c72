/*
 * Shows one level mission goal. SetData switches between the enabled and disabled panels, picks an
 * icon and a fixed English title for the mission type, and writes the target count. COIN_BONUS is
 * the only type that shows the disabled panel, and it gets no count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReadyMissionItem : MonoBehaviour
{
    public GameObject m_objEnableMission;
    public GameObject m_objDisableMission;

    public Text m_textTitle;
    public Text m_textMissionCount;

    public Image m_imgMissionIcon;

    public Sprite m_spriteBrickBreakIcon;
    public Sprite m_spriteMithrilIcon;
    public Sprite m_spriteCoinIcon;
    public void SetData(LEVEL_MISSION_TYPE type, int count)
    {
        this.m_objEnableMission.SetActive(!(type == LEVEL_MISSION_TYPE.COIN_BONUS));
        this.m_objDisableMission.SetActive((type == LEVEL_MISSION_TYPE.COIN_BONUS));

        SetMissionIcon(type);

        this.m_textTitle.text = strTitle(type);
        this.m_textMissionCount.text = strTarget(type, count);
    }

    void SetMissionIcon(LEVEL_MISSION_TYPE type)
    {
        // PASSWORD and any unlisted type keep whatever sprite the image already holds, and
        // SetNativeSize still runs on that sprite.
        switch (type)
        {
            case LEVEL_MISSION_TYPE.BRICK_BREAK:
                m_imgMissionIcon.sprite = m_spriteBrickBreakIcon;
                break;
            case LEVEL_MISSION_TYPE.PASSWORD:
                break;
            case LEVEL_MISSION_TYPE.METEOR:
                m_imgMissionIcon.sprite = m_spriteMithrilIcon;
                break;
            case LEVEL_MISSION_TYPE.COIN_BONUS:
                m_imgMissionIcon.sprite = m_spriteCoinIcon;
                break;
        }

        m_imgMissionIcon.SetNativeSize();

    }

    /// <summary>
    /// Titles are literal English strings, not translation keys. PASSWORD and any other unlisted
    /// type get an empty title.
    /// </summary>
    string strTitle(LEVEL_MISSION_TYPE type)
    {
        switch (type)
        {
            case LEVEL_MISSION_TYPE.BRICK_BREAK:
                return "Brick break";
            case LEVEL_MISSION_TYPE.PASSWORD:
                return string.Empty;
            case LEVEL_MISSION_TYPE.METEOR:
                return "Mithril get";
            case LEVEL_MISSION_TYPE.COIN_BONUS:
                return "Coin get";

        }

        return string.Empty;
    }

    /// <summary>
    /// Only BRICK_BREAK and METEOR show a count, written as xN, so a count of 12 gives x12. Every
    /// other type gets an empty string.
    /// </summary>
    string strTarget(LEVEL_MISSION_TYPE type, int count)
    {
        switch (type)
        {
            case LEVEL_MISSION_TYPE.NONE:
                return string.Empty;
            case LEVEL_MISSION_TYPE.BRICK_BREAK:
                return string.Format("x{0}", count);
            case LEVEL_MISSION_TYPE.PASSWORD:
                return string.Empty;
            case LEVEL_MISSION_TYPE.METEOR:
                return string.Format("x{0}", count);
            case LEVEL_MISSION_TYPE.COIN_BONUS:
                return string.Empty;

        }

        return string.Empty;
    }

}
