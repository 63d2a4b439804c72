/*
 * Sets the front sprite's width to a fraction of the maximum: 0.5 gives half of m_vecMaxSize.x,
 * with the height unchanged.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{
    public Vector2 m_vecMaxSize;
    public SpriteRenderer m_spriteFront;

    public void SetHp(float value)
    {
        m_spriteFront.size = new Vector2(m_vecMaxSize.x * value, m_vecMaxSize.y);
    }
}
