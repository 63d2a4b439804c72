/*
 * Displays one day's slot in the daily bonus popup. SetData stores the entry, then sets the pad,
 * coin and day-number sprites and the coin amount, and shows the claimed effect from the entry's
 * saved isGet flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIDailyBonusItem : MonoBehaviour
{

    public GameObject m_objGetEffect;

    public Text m_textCoin;
    public Image m_imgPad;
    public Image m_imgCoin;
    public Image m_imgIndex;

    public Sprite m_spritePadNormal;
    public Sprite m_spritePadReward;
    public Sprite m_spriteCoinNormal;
    public Sprite m_spriteCoinLast;

    public Sprite[] m_arraySpriteIndex;

    DailyBonusData m_dailyBonusData;

    public void SetData(DailyBonusData dailyBonusData)
    {
        m_dailyBonusData = dailyBonusData;

        SetSprite();
        SetText();

        m_objGetEffect.SetActive(m_dailyBonusData.saveData.isGet);
    }

    void SetSprite()
    {
        m_imgPad.sprite = m_dailyBonusData.saveData.isGet ? m_spritePadReward : m_spritePadNormal;
        m_imgCoin.sprite = m_dailyBonusData.index == 7 ? m_spriteCoinLast : m_spriteCoinNormal;
        // index is 1-based, so day 1 uses element 0 of the sprite array; index 7 also gets the
        // last-day coin sprite on the line above.
        m_imgIndex.sprite = m_arraySpriteIndex[m_dailyBonusData.index - 1];
    }

    void SetText()
    {
        m_textCoin.text = m_dailyBonusData.rewardCoin.ToString();
    }

    
}
