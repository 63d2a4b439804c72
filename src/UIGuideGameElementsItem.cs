/*
 * Fills one guide row from a table entry: it loads the icon sprite, resizes the image to the
 * sprite's native size, and sets the translated title and explanation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGuideGameElementsItem : MonoBehaviour
{
    public Image                    m_imgIcon;
    public Text                     m_textTitle;
    public Text                     m_textExplain;

    public void SetData(TableGuideData tableGuideData)
    {
        m_imgIcon.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Guide, tableGuideData.icon);
        m_imgIcon.SetNativeSize();
        m_textTitle.text = Singleton<TranslateManager>.Instance.GetTranslateText(tableGuideData.name_key);
        m_textExplain.text = Singleton<TranslateManager>.Instance.GetTranslateText(tableGuideData.game_guide_key);
    }
}
