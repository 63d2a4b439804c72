/*
 * Inspector toggles that each grant `count` once: ticking a flag makes the next Update clear it
 * and add the amount.
 */
using UnityEngine;

public class TestAddGoods : MonoBehaviour
{
    public bool addCoin;
    public bool addMineral;
    public int count = 10000;

    private void Update()
    {
        if(addCoin)
        {
            addCoin = false;
            Singleton<ControlManager>.Instance.common.AddCoin(count);
            // Coins go through both AddCoin and AddUICoin with the same amount; minerals get only
            // AddMineral.
            Singleton<ControlManager>.Instance.common.AddUICoin(count);
        }
        if (addMineral)
        {
            addMineral = false;
            Singleton<ControlManager>.Instance.common.AddMineral(count);
        }
    }
}
