/*
 * Shows one active item's icon and its remaining time, rewriting the time from the bound data
 * every frame. SetData stores the data, restores full opacity and looks up the sprite from the
 * drop-item table by the item's type. Update then refreshes the text, and once the time reaches 2
 * or below it starts one blink of five fade cycles across all four visuals. OnDisable stops both
 * coroutines and clears the blink flag, so the next activation can blink again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplyItem : MonoBehaviour
{
    public SpriteRenderer m_spriteItem;
    public SpriteRenderer m_spritePad1;
    public SpriteRenderer m_spritePad2;
    public TextMesh m_textTime;

    private ApplyItemData m_itemData;

    /// <summary>
    /// Set when the blink starts so it runs only once per activation; only OnDisable clears it,
    /// SetData does not.
    /// </summary>
    private bool isPlayTwinkle;
    private Coroutine m_coroutineTwinkle;
    private Coroutine m_coroutineLerpAlpha;

    private void OnDisable()
    {
        if (m_coroutineTwinkle != null)
            StopCoroutine(m_coroutineTwinkle);

        if (m_coroutineLerpAlpha != null)
            StopCoroutine(m_coroutineLerpAlpha);

        m_coroutineTwinkle = null;
        m_coroutineLerpAlpha = null;
        isPlayTwinkle = false;
    }

    public void SetData(ApplyItemData itemData)
    {
        m_itemData = itemData;

        SetAlpha(1f);
        SetSprite();
    }

    private void Update()
    {
        SetTime();
        CheckTwinkle();
    }

    private void SetSprite()
    {
        GameDropItemData dropItemData = DataManager.Instance.item.GetDropItemByType(m_itemData.type);
        m_spriteItem.sprite = SpriteManager.GetSprite(SpriteManager.SPRITE_TYPE.Item, dropItemData.image);
    }

    private void SetTime()
    {
        // F0 rounds to whole units, e.g. a time of 2.6 shows as "3".
        m_textTime.text = string.Format("{0:F0}", m_itemData.time);
    }

    private void SetAlpha(float alpha)
    {
        m_spriteItem.color = new Color(1, 1, 1, alpha);
        m_spritePad1.color = new Color(1, 1, 1, alpha);
        m_spritePad2.color = new Color(1, 1, 1, alpha);
        m_textTime.color = new Color(1, 1, 1, alpha);
    }

    private void CheckTwinkle()
    {
        if (isPlayTwinkle == false && m_itemData.time <= 2)
        {
            isPlayTwinkle = true;

            if (m_coroutineTwinkle != null)
                StopCoroutine(m_coroutineTwinkle);

            m_coroutineTwinkle = StartCoroutine(ShowTwinkle());
        }
    }

    private IEnumerator ShowTwinkle()
    {
        for (int ii = 0, imax = 5; ii < imax; ii++)
        {
            // Each cycle fades 1 to 0.3 and back, and yielding the inner coroutine waits for it to
            // finish before the next fade.
            yield return m_coroutineLerpAlpha = StartCoroutine(LerpAlpha(1, 0.3f));
            yield return m_coroutineLerpAlpha = StartCoroutine(LerpAlpha(0.3f, 1));
        }

        m_coroutineTwinkle = null;
    }

    private IEnumerator LerpAlpha(float from, float to)
    {
        float time = 0f;

        while (time < 1f)
        {
            // Advancing by deltaTime times 4 makes each fade last about a quarter second, so the
            // five cycles take roughly 2.5 seconds.
            time += Time.deltaTime * 4;
            SetAlpha(Mathf.Lerp(from, to, time));
            yield return null;
        }

        // Pins the exact target alpha after the loop, whatever the last frame's step was.
        SetAlpha(to);
        m_coroutineLerpAlpha = null;
    }
}
