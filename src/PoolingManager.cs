using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps pushed items, one pool per runtime type, under its own object; PopItem hands out a pooled
/// item before it makes a new one from the prefab named after the type.
/// </summary>
public class PoolingManager : MonoSingleton<PoolingManager>
{
    private Dictionary<Type, List<Component>> m_dicPool = new Dictionary<Type, List<Component>>();

    /// <summary>
    /// Pooled items live under this object, so it must survive scene loads also when it was
    /// found in a scene rather than made by the getter.
    /// </summary>
    public void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public T PopItem<T>() where T : Component
    {
        List<Component> pool = GetPool(typeof(T));
        while (pool.Count > 0)
        {
            Component item = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);

            // An item destroyed while pooled compares equal to null and is dropped.
            if (item != null)
            {
                item.gameObject.SetActive(true);
                return (T)item;
            }
        }

        T newItem = Instantiate(Resources.Load<GameObject>(typeof(T).Name)).GetComponent<T>();
        newItem.gameObject.SetActive(true);
        return newItem;
    }

    /// <summary>
    /// The pool is chosen by the item's runtime type, so a block pushed as BaseGameBlockItem comes
    /// back from PopItem of its own class. An item already pooled is not added again.
    /// </summary>
    public void PushItem<T>(T item) where T : Component
    {
        List<Component> pool = GetPool(item.GetType());
        if (pool.Contains(item))
        {
            return;
        }

        item.gameObject.SetActive(false);
        item.transform.SetParent(transform);
        pool.Add(item);
    }

    private List<Component> GetPool(Type type)
    {
        List<Component> pool;
        if (m_dicPool.TryGetValue(type, out pool) == false)
        {
            pool = new List<Component>();
            m_dicPool.Add(type, pool);
        }
        return pool;
    }
}
