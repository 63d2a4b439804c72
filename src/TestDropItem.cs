/*
 * Debug keys: A, S and D each drop one fixed item type at world point (0, 3, 0) through the game
 * manager's drop manager, once per key press.
 */
using UnityEngine;

public class TestDropItem : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            DropItem(ITEM_TYPE.BALL_SIZE_UP);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            DropItem(ITEM_TYPE.BAR_MAGNET);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            DropItem(ITEM_TYPE.BAR_SIZE_DOWN);
        }
    }

    void DropItem(ITEM_TYPE type)
    {
        MonoSingleton<BrickGameManager>.Instance.GetGameManager().m_dropManager.DropItem(new Vector3(0, 3, 0), type);
    }
}
