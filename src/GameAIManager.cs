/*
 * Drives the bar automatically while auto mode is on and the mouse button is not held. Each frame
 * it finds the lowest ball in a box near the bottom of the field. On the frame a new lowest ball
 * is picked, it only chooses a random horizontal offset. On later frames with the same target, it
 * moves the bar toward that ball's x plus the offset.
 */
using UnityEngine;

public class GameAIManager : MonoBehaviour {
    private Transform m_transTarget;
    private float m_addTargetX;

    private void Update() {
        if (Input.GetMouseButton(0)) {
            return;
        }

        if (!Singleton<DataManager>.Instance.ingameItem.isAuto) {
            return;
        }

        // A zero-distance box cast of 8 by 2 centred at y -3.2 acts as an overlap query for balls
        // near the bar.
        RaycastHit2D[] hits = Physics2D.BoxCastAll(new Vector2(0f, -3.2f), new Vector2(8f, 2f), 0f, Vector2.up, 0f, LayerMask.GetMask("ball"));
        if (hits.Length > 0) {
            Transform trans = null;
            for (int i = 0, cnt = hits.Length; i < cnt; ++i) {
                if (trans == null) {
                    trans = hits[i].transform;
                }
                if (trans.position.y > hits[i].transform.position.y) {
                    trans = hits[i].transform;
                }
            }

            if (m_transTarget != trans) {
                m_transTarget = trans;

                // Half the bar width grows 20% per step of barSize; at barSize 0 this is 1.05.
                // With mapWidth 9, max becomes 0.525.
                float width = 2.1f * (1 + ((int)Singleton<DataManager>.Instance.ingameItem.barSize * 0.2f)) * 0.5f;
                float max = width * (9f / Singleton<DataManager>.Instance.ingame.mapWidth) * 0.5f;

                // Random.Range on ints excludes the top, so 5 of 100 values (95–99) pick an edge
                // hit of plus or minus the full half width.
                bool isEdgeOffset = Random.Range(0, 100) >= 95;

                if (isEdgeOffset) {
                    m_addTargetX = Random.Range(0, 2) == 0 ? -width : width;
                } else {
                    m_addTargetX = Random.Range(-max, max);
                }
            } else {
                Vector3 vec = m_transTarget.position;
                vec.x += m_addTargetX;

                // The target x is mirrored when reverse controls are active, then divided by 1.3
                // before it is handed to MoveBar.
                vec.x *= Singleton<DataManager>.Instance.ingameItem.isReverse ? -1 : 1;

                vec.x /= 1.3f;

                MonoSingleton<BrickGameManager>.Instance.GetGameManager().MoveBar(vec);
            }
        } else {
            m_transTarget = null;
        }
    }
}
