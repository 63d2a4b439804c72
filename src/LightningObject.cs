/*
 * Once a second, collects blocks and coin blocks hit by a circle cast from this object and moves a
 * pooled lightning point onto one of them, chosen at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningObject : MonoBehaviour
{
    public float distance;
    public float radius = 2;
    private float time;

    private void Update()
    {
        // The cast runs every frame, but its hits are used only on frames when CheckTime fires.
        RaycastHit2D[] rays = Physics2D.CircleCastAll(transform.position, radius, Vector2.one, distance, LayerMask.GetMask("block", "coinBlock"));
        Debug.Log(rays.Length);
        if (CheckTime())
        {
            List<Transform> listCheckBlock = new List<Transform>();

            for (int i = 0, iMax = rays.Length; i < iMax; ++i)
            {
                listCheckBlock.Add(rays[i].transform);
            }

            if (listCheckBlock.Count > 0)
            {
                LightningPoint point = MonoSingleton<PoolingManager>.Instance.PopItem<LightningPoint>();
                point.transform.SetParent(null);
                point.transform.position = listCheckBlock[Random.Range(0, listCheckBlock.Count)].position;
                Debug.Log("point.transform.position = " + point.transform.position);
            }
        }
    }

    private bool CheckTime()
    {
        time += Time.deltaTime;
        // Subtracting one instead of zeroing carries the leftover time forward; with 0.4 s frames
        // it fires at 1.2 s and again at 2.4 s.
        if (time > 1)
        {
            time--;
            return true;
        }
        return false;
    }
}
