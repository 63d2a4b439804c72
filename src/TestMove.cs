/*
 * Logs the order in which an outer coroutine steps a nested IEnumerator by hand with MoveNext: 1,
 * 2, 6, 3 in the first frame, then 4, 7, 5 in the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestMove : MonoBehaviour
{
    Rigidbody2D rigi;
    void Update()
    {

    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Test1());
    }

    IEnumerator Test1()
    {
        Debug.Log("1");
        // Creating the iterator runs none of its body; 6 is logged only at the first MoveNext.
        IEnumerator inner = InnerCoroutine();
        Debug.Log("2");
        while (inner.MoveNext())
        {
            Debug.Log("3");
            yield return null;
            Debug.Log("4");
        }
        Debug.Log("5");
    }

    IEnumerator InnerCoroutine()
    {
        Debug.Log("6");
        yield return false;
        Debug.Log("7");
        yield break;
    }
}
