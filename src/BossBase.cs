/*
 * Gives every listed boss sprite one alpha value and resets each sprite's RGB tint to white.
 */
using UnityEngine;

public class BossBase : MonoBehaviour
{
	public SpriteRenderer[] m_arraySpriteBoss;

	public void SetTransparent(float value)
	{
		for (int i = 0, count = m_arraySpriteBoss.Length; i < count; i++) {
			m_arraySpriteBoss [i].color = new Color (1f, 1f, 1f, value);
		}
	}
}
