/*
 * Plays a burst of coin sprites that fly from a world position to a target and credits coins as
 * each one lands. SendCoin resets the effect root, converts the start point into local space
 * through the dummy transform, and starts ShowCoinEffect. ShowCoinEffect pops pooled UICoinEffect
 * sprites over several frames and sends each one along a randomized three-point curve built by
 * GetBezierPosition. After the last spawn, Close hides the object and fires the one-shot callback
 * set by SetOnComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UICoinEffect : MonoBehaviour
{
    public Image m_imgCoin;


    public void SetData()
    {

    }

}

public class UIMissionCoinEffect : MonoBehaviour
{
    public Transform m_tranTarget;
    public Transform m_transDummy;
    public RectTransform m_transRootEffect;

    private UnityEngine.Events.UnityAction m_actionOnComplete;


    public void SetOnComplete(UnityEngine.Events.UnityAction actionOnComplete)
    {
        m_actionOnComplete = actionOnComplete;
    }

    public void SendCoin(Vector3 position, int coin)
    {
        m_transRootEffect.anchorMin = new Vector2(0.5f, 0.5f);
        m_transRootEffect.anchorMax = new Vector2(0.5f, 0.5f);
        m_transRootEffect.localPosition = Vector3.zero;
        this.gameObject.SetActive(true);

        // Setting the dummy's world position and then reading its localPosition converts the start
        // point into the dummy's parent space; z is zeroed so the sprites stay on the UI plane.
        m_transDummy.transform.position = position;
        Vector3 localPosition = m_transDummy.transform.localPosition;
        localPosition.z = 0f;

        SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.GET_COIN_MANY);

        StartCoroutine(ShowCoinEffect(localPosition, coin));
    }

    IEnumerator ShowCoinEffect(Vector3 localPosi, int coin)
    {
        // Each sprite is worth 3 coins and integer division drops the remainder, so 700 gives 233
        // sprites that credit 699; an amount under 3 spawns nothing and only schedules Close.
        int count = coin / 3;

        while (count > 0)
        {
            // Spawn rate is tied to frame time, about coin sprites per second. At 60 fps and 700
            // that is 12 per frame; below 1 per frame it still spawns one, so small amounts finish.
            int coinCount = Mathf.Max(1, Mathf.RoundToInt(coin * Time.deltaTime));
            coinCount = Mathf.Min(count, coinCount);

            while (coinCount > 0)
            {
                UICoinEffect coinItem = MonoSingleton<PoolingManager>.Instance.PopItem<UICoinEffect>();
                coinItem.transform.SetParent(m_transRootEffect);
                coinItem.transform.localPosition = localPosi;
                coinItem.transform.localEulerAngles = Vector3.zero;
                coinItem.transform.localScale = Vector3.one;

                MonoSingleton<BezierManager>.Instance.MoveObjectLocalPosition(coinItem.transform, GetBezierPosition(localPosi), Random.Range(1.5f, 2f), delegate 
                {
                    // Coins are credited as each sprite arrives rather than up front, and the
                    // sprite goes back to the pool in the same callback.
                    Singleton<ControlManager>.Instance.common.AddUICoin(3);
                    MonoSingleton<PoolingManager>.Instance.PushItem<UICoinEffect>(coinItem);
                });

                count--;
                coinCount--;
            }

            yield return null;
        }

        // Close runs one second after the final spawn, not after the final arrival.
        Invoke("Close", 1.0f);
    }
    void Close()
    {
        this.gameObject.SetActive(false);
        if (m_actionOnComplete != null)
            m_actionOnComplete();
        // Cleared after use so a later SendCoin does not fire an old callback unless SetOnComplete
        // is called again.
        m_actionOnComplete = null;
    }
    Vector3[][] GetBezierPosition(Vector3 localPosi)
    {
        // The rows get lengths 3, 2 and 1. Only row 0 is replaced, with the start, control and
        // target points; rows 1 and 2 stay zero-filled.
        Vector3[][] array = new Vector3[3][];
        for (int i = 0, count = array.Length; i < count; i++)
        {
            array[i] = new Vector3[count - i];
        }

        //x
        float minX = localPosi.x - 50f;
        float maxX = m_tranTarget.localPosition.x / 2f;

        float maxX2 = m_tranTarget.localPosition.x + 50f;

        // A coin flip picks the control X either between 50 left of the start and half the target
        // X, or between half the target X and 50 past the target.
        float controlX = Random.Range(0, 2) == 0 ? Random.Range(minX, maxX) : Random.Range(maxX, maxX2);

        //y
        float minY = (m_tranTarget.localPosition.y - localPosi.y) / 3f;
        float maxY = (m_tranTarget.localPosition.y - localPosi.y) / 3f * 2f;
        float controlY = Random.Range(minY, maxY);

        array[0] = new Vector3[] { localPosi, new Vector3(controlX, controlY, 0f), m_tranTarget.localPosition  };

        return array;
    }

}
