/*
 * Slides a highlight back and forth along the bar at one unit per second for as long as the object
 * is enabled. Its bounce range widens with the bar-size item and is recomputed whenever the size
 * changes. OnEnable clamps a highlight left outside the range before restarting the movement
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class GameHighlight : MonoBehaviour {
    public Transform m_transHighlight;

    private float m_maxPosiX;
    private Coroutine m_coroutineMove;
    private Vector2 m_direction = Vector2.right;
    private float m_speed = 1f;

    private float m_basePosiX = 0.575f;

    private void OnEnable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBarSize.AddListener(CalculateMaxPosition);
        
        CalculateMaxPosition();
        CheckHighLightPosition();
        StartMoveHighlight();
    }

    private void OnDisable() {
        Singleton<DataManager>.Instance.ingameItem.eventChangeBarSize.RemoveListener(CalculateMaxPosition);

        if (m_coroutineMove != null) {
            StopCoroutine(m_coroutineMove);
        }
        m_coroutineMove = null;
    }

    private void CalculateMaxPosition() {
        BAR_SIZE_TYPE size = Singleton<DataManager>.Instance.ingameItem.barSize;
        // Each size step adds 35%; e.g. enum value 2 gives 0.575 × 1.7 = 0.9775.
        m_maxPosiX = m_basePosiX * (1 + (int)size * 0.35f);
    }

    private void CheckHighLightPosition() {
        BAR_SIZE_TYPE size = Singleton<DataManager>.Instance.ingameItem.barSize;

        if (m_transHighlight.localPosition.x > m_maxPosiX) {
            m_transHighlight.localPosition = new Vector3(m_maxPosiX, 0f, 0f);
        } else if (m_transHighlight.localPosition.x < (m_maxPosiX * -1f)) {
            m_transHighlight.localPosition = new Vector3(m_maxPosiX * -1f, 0f, 0f);
        }
    }

    private void StartMoveHighlight() {
        if (m_coroutineMove != null) {
            StopCoroutine(m_coroutineMove);
        }
        m_coroutineMove = null;

        m_coroutineMove = StartCoroutine(MoveHighlight());
    }

    /// <summary>
    /// Direction flips only after the highlight passes an edge, so it can overshoot by one frame's
    /// movement before turning back.
    /// </summary>
    private IEnumerator MoveHighlight() {
        while (true) {
            CheckDirection();
            m_transHighlight.localPosition += (Vector3)(m_direction * m_speed * Time.smoothDeltaTime);

            yield return null;
        }
    }

    private void CheckDirection() {
        if (m_transHighlight.localPosition.x > m_maxPosiX) {
            m_direction = Vector2.left;
        } else if (m_transHighlight.localPosition.x < (m_maxPosiX * -1f)) {
            m_direction = Vector2.right;
        }
    }
}
