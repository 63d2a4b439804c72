/*
 * Animates one laser shot: a one-second ready phase, a beam and collider that grow upward to full
 * height in about 0.1 s, then a retract in which the collider's lower edge rises to the head.
 * OnEnable collapses sprite and collider to zero height, so GameLaser toggles the object to reset
 * it between shots.
 */
using UnityEngine;
using System.Collections;

public class GameLaserItem : MonoBehaviour {
    public Transform m_transHead;
    public BoxCollider2D m_collider;
    public SpriteRenderer m_spriteLaser;
    public GameObject m_objReady;
    public GameObject m_objShot;

    /// <summary>
    /// Full height at map width 9; ShowShotLaser scales it by mapWidth / 9, e.g. width 12 gives 20.
    /// </summary>
    private readonly float m_maxHeight = 15f;
    

    private void OnEnable() {
        m_transHead.gameObject.SetActive(false);
        m_objReady.SetActive(false);
        m_objShot.SetActive(false);
        m_spriteLaser.size = new Vector2(0.32f, 0f);
        m_collider.offset = new Vector2(0f, 0f);
        m_collider.size = new Vector2(0.32f, 0f);
    }

    private void OnDisable() {
        m_transHead.gameObject.SetActive(false);
        m_objReady.SetActive(false);
        m_objShot.SetActive(false);
    }

    public void ShotLaser() {
        StartCoroutine(ShowShotLaser());
    }

    private IEnumerator ShowShotLaser() {
        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.LASER_READY);
        m_objReady.SetActive(true);
        m_objShot.SetActive(false);
        yield return new WaitForSeconds(1f);

        m_transHead.gameObject.SetActive(true);
        m_objReady.SetActive(false);
        m_objShot.SetActive(true);

        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.SHOT_LASER);

        m_spriteLaser.transform.localPosition = Vector3.zero;
        m_spriteLaser.transform.localEulerAngles = Vector3.zero;
        float maxHeight = m_maxHeight * Singleton<DataManager>.Instance.ingame.mapWidth / 9f;

        float time = 0f;
        while (time < 1f) {
            time += Time.deltaTime * 10f;

            m_transHead.transform.localPosition = new Vector3(0f, Mathf.Lerp(0f, maxHeight, time), 0f);
            m_spriteLaser.size = new Vector2(0.32f, Mathf.Lerp(0f, maxHeight, time));
            // The offset stays half the size, so the box spans from the bar up to the head as it
            // grows.
            m_collider.offset = new Vector2(0f, Mathf.Lerp(0f, maxHeight / 2f, time));
            m_collider.size = new Vector2(0.32f, Mathf.Lerp(0f, maxHeight, time));

            yield return null;
        }

        m_transHead.transform.localPosition = new Vector3(0f, maxHeight, 0f);

        m_spriteLaser.size = new Vector2(0.32f, maxHeight);
        m_spriteLaser.transform.localPosition = new Vector3(0f, maxHeight, 0f);
        // The sprite is re-anchored at the top and turned 180 degrees before it shrinks in the
        // loop below, matching the collider retracting toward the head.
        m_spriteLaser.transform.localEulerAngles = new Vector3(0f, 0f, 180f);

        time = 0f;
        while (time < 1f) {
            time += Time.deltaTime * 10f;

            m_spriteLaser.size = new Vector2(0.32f, Mathf.Lerp(maxHeight, 0f, time));
            // The box's top stays at maxHeight while its lower edge rises from 0 to the top; e.g.
            // height 15 at t = 0.5 gives offset 11.25 and size 7.5, spanning 7.5 to 15.
            m_collider.offset = new Vector2(0f, Mathf.Lerp(0f, maxHeight / 2f, time) + maxHeight / 2f);
            m_collider.size = new Vector2(0.32f, Mathf.Lerp(maxHeight, 0f, time));

            yield return null;
        }

        m_transHead.gameObject.SetActive(false);
    }
}
