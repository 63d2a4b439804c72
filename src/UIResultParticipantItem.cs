/*
 * Fills one participant row of a result list: the country flag, the name, a translated
 * remaining-block label with its count, and a life count. It then shortens the name until it fits
 * its box.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResultParticipantItem : MonoBehaviour {

    public Image m_imgFlag = null;
    public Text m_textName = null;
    public Text m_textRemainBlock = null;
    public Text m_textRemainBlockCount = null;
    public Text m_textLifeCount = null;
    public RectTransform m_rectName = null;

    public void SetData(string name, string country, int blockCount, int lifeCount)
    {
        // The flag is looked up as the lower-cased country plus "-hd", so "KR" becomes "kr-hd".
        // The "default-hd" flag is used when that lookup returns null.
        this.m_imgFlag.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, string.Format("{0}-hd", country.ToLower())) ?? SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Flag, "default-hd");
        this.m_imgFlag.SetNativeSize();
        this.m_textName.text = name;
        this.m_textRemainBlock.text = Singleton<TranslateManager>.Instance.GetTranslateText("PvP(4)");
        this.m_textRemainBlockCount.text = blockCount.ToString();
        this.m_textLifeCount.text = lifeCount.ToString();

        SetNameSize();
    }

    void SetNameSize()
    {
        string temp = m_textName.text;

        // Each pass drops one character and appends "..", until the preferred width fits within
        // the name box. The two dots count toward the measured width.
        while (m_textName.preferredWidth > m_rectName.sizeDelta.x)
        {
            temp = temp.Remove(temp.Length - 1);
            m_textName.text = string.Format("{0}..", temp);
        }
    }
}
