/*
 * Fires the bar's laser when eventShotLaser arrives and the laser item is active: the first laser
 * item is restarted and shot twice, two seconds apart, after which ResetLaser hides every item and
 * tells the control manager the laser is off. Stopping the running coroutine before each restart
 * keeps a new event from overlapping an earlier volley.
 */
using UnityEngine;
using System.Collections;

public class GameLaser : MonoBehaviour {
    public GameLaserItem[] m_arrayLaserItem;

    private Coroutine m_coroutineLaser;

    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventShotLaser.AddListener(ShotLaser);
        for (int i = 0, iMax = m_arrayLaserItem.Length; i < iMax; i++) {
            m_arrayLaserItem[i].gameObject.SetActive(false);
        }
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventShotLaser.RemoveListener(ShotLaser);
        for (int i = 0, iMax = m_arrayLaserItem.Length; i < iMax; i++) {
            m_arrayLaserItem[i].gameObject.SetActive(false);
        }
    }

    public void ResetLaser() {
        if (m_coroutineLaser != null) {
            StopCoroutine(m_coroutineLaser);
        }

        for (int i = 0, iMax = m_arrayLaserItem.Length; i < iMax; i++) {
            m_arrayLaserItem[i].gameObject.SetActive(false);
        }

        Singleton<ControlManager>.Instance.ingameItem.SetActiveLaser(false);
    }

    private void ShotLaser() {
        if (m_coroutineLaser != null) {
            StopCoroutine(m_coroutineLaser);
        }

        if (Singleton<DataManager>.Instance.ingameItem.isLaser) {
            m_coroutineLaser = StartCoroutine(ShoLaser());
        }
    }

    private IEnumerator ShoLaser() {
        for (int i = 0, count = 2; i < count; i++) {
            // Toggling off and on re-runs GameLaserItem.OnEnable, which collapses the beam, and
            // stops any shot still running on that item.
            m_arrayLaserItem[0].gameObject.SetActive(false);
            m_arrayLaserItem[0].gameObject.SetActive(true);
            m_arrayLaserItem[0].ShotLaser();
            yield return new WaitForSeconds(2f);
        }

        m_coroutineLaser = null;
        ResetLaser();
    }
}
