/*
 * Declares a MonoBehaviour whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class BaseMoveItem : MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }
}
