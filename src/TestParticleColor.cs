/*
 * Recolours a particle system's colour over lifetime when the inspector's `col` changes. Update
 * compares it with the last applied value and rebuilds the gradient only on a change. BLUE and RED
 * each build a gradient.
 */
using UnityEngine;
using UnityEngine.UI;


public class TestParticleColor : MonoBehaviour
{
    public enum COLOR
    {
        BLUE,
        GREEN,
        RED,
        YELLOW
    }
    public ParticleSystem particle;
    public COLOR col;
    /// <summary>
    /// Starts at BLUE, the enum's default, so an initial col of BLUE applies nothing until col
    /// changes.
    /// </summary>
    COLOR _col;
    void Update()
    {
        if (_col != col)
        {
            _col = col;
            if (col == COLOR.BLUE)
            {
                SetBlue();
            }
            if (col == COLOR.RED)
            {
                SetRed();
            }
        }
    }

    void SetBlue()
    {
        Gradient gradient = new Gradient();
        // White at birth shifting to the target colour, fully opaque until 92.4% of lifetime, then
        // fading to transparent.
        gradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(new Color(123f/255, 187f/255, 249f/255), 1f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1, 0f), new GradientAlphaKey(1, 0.924f), new GradientAlphaKey(0, 1f) }
            );
        ParticleSystem.ColorOverLifetimeModule cm = particle.colorOverLifetime;
        cm.enabled = true;
        cm.color = gradient;
    }

    void SetRed()
    {
        Gradient gradient = new Gradient();
        gradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(new Color(255f / 255, 69f / 255, 0f / 255), 1f) },
            new GradientAlphaKey[] { new GradientAlphaKey(1, 0f), new GradientAlphaKey(1, 0.924f), new GradientAlphaKey(0, 1f) }
            );
        ParticleSystem.ColorOverLifetimeModule cm = particle.colorOverLifetime;
        cm.enabled = true;
        cm.color = gradient;
    }

    void SetYellow()
    {

    }
}
