/*
 * Displays one password block's number and switches its font and material between enabled and
 * disabled looks from the bound data. SetData links the data back to this view and hands it
 * ChangeEnable as a callback, so whatever flips isEnable can refresh the look. Every collision
 * plays a sound and forwards the block's data to the game manager.
 */
using UnityEngine;
using UnityEngine.Events;

public class GamePasswordItem : MonoBehaviour
{
    public TextMesh m_textPassword;
    public MeshRenderer m_meshText;

    public Font m_fontDisable;
    public Font m_fontEnable;

    public Material m_mateDisable;
    public Material m_mateEnable;

    private GamePasswordData m_passwordData;

    public Animator m_animBlock;

    public void PlayBigballEffect()
    {
        // Layer -1 and normalized time 0 restart the animation from its start even if it is
        // already playing.
        m_animBlock.Play("BigballCollision", -1, 0);
    }

    public void SetData(GamePasswordData passwordData)
    {
        m_passwordData = passwordData;
        m_passwordData.passwordItem = this;
        m_passwordData.actionChangeEnable = ChangeEnable;

        m_textPassword.text = m_passwordData.number.ToString();

        // Applies the current enabled state once, since the callback only fires on later changes.
        ChangeEnable();
    }

    private void ChangeEnable()
    {
        m_textPassword.font = m_passwordData.isEnable ? m_fontEnable : m_fontDisable;
        m_meshText.material = m_passwordData.isEnable ? m_mateEnable : m_mateDisable;
    }

    private void OnCollisionEnter2D(Collision2D o)
    {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_PASSWORD);
        BrickGameManager.Instance.GetGameManager().CollisionPassword(m_passwordData);
    }
}
