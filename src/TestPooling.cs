/*
 * Exercises the pool: it pops 100 block items, returns them all after 3 seconds, then pops 100
 * again 3 seconds later. Items are named "A" when popped and cleared when returned. The second
 * round logs the index of any popped item still named "A".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestPooling : MonoBehaviour
{
    List<GameBlockItem> list = new List<GameBlockItem>();
    IEnumerator Start()
    {
        MonoSingleton<PoolingManager>.Instance.Init();

        for(int i = 0; i < 100; i ++)
        {
            GameBlockItem blockItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlockItem>();
            blockItem.transform.SetParent(transform);
            blockItem.gameObject.name = "A";

            list.Add(blockItem);
        }

        // Child count after the first round shows how many popped items ended up parented here.
        Debug.Log(transform.childCount);

        yield return new WaitForSeconds(3f);

        // Always takes index 0 and removes it, so the list drains front to back; max is read once,
        // before removal.
        for(int i = 0, max = list.Count; i < max; i++)
        {
            list[0].gameObject.name = string.Empty;
            MonoSingleton<PoolingManager>.Instance.PushItem<GameBlockItem>(list[0]);
            list.Remove(list[0]);
        }

        yield return new WaitForSeconds(3f);

        for(int i = 0; i < 100; i ++)
        {
            GameBlockItem blockItem = MonoSingleton<PoolingManager>.Instance.PopItem<GameBlockItem>();

            if(blockItem.gameObject.name == "A")
            {
                Debug.Log(" i = " + i);
            }

            blockItem.transform.SetParent(transform);
            blockItem.gameObject.name = "A";

            list.Add(blockItem);
        }

        Debug.Log(transform.childCount);
    }

    private void Update()
    {
    }
}
