/*
 * Shows a black overlay at the given alpha, deactivating itself at 0 and skipping the color write
 * when the alpha is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneShade : MonoBehaviour
{
    public SpriteRenderer m_spriteShade;

    private float alpha;

    public void SetAlpha(float alpha)
    {
        gameObject.SetActive(0 < alpha);

        if (this.alpha == alpha)
            return;

        this.alpha = alpha;

        m_spriteShade.color = new Color(0, 0, 0, alpha);
    }
}
