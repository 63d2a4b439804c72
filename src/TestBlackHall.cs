/*
 * Trigger for one of two linked holes. A ball that enters is tagged blackholeBall, and the owner's
 * callback receives this hole's index. A ball that arrives already tagged only gets a random
 * direction, so it is not sent back. After the ball leaves, the two flags delay clearing its tag
 * until the second FixedUpdate.
 */
using UnityEngine;
using UnityEngine.Events;

public class TestBlackHall : MonoBehaviour
{
    public int index;
    UnityAction<int> action;
    bool isSetUntagged;
    bool isSetUntagged2;
    Collider2D m_ballUntagged;
    /// <summary>
    /// Must be called before any ball enters, because OnTriggerEnter2D invokes the action directly.
    /// </summary>
    public void SetAction(UnityAction<int> a)
    {
        action = a;
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        if(o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BLACKHALL);
            if (o.transform.CompareTag("blackholeBall"))
            {
                o.GetComponent<GameBallItem>().ChangeRandomDirection();
                return;
            }
            o.transform.tag = "blackholeBall";
            action(index);
        }
    }

    private void OnTriggerExit2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball") )
        {
            if (o.transform.CompareTag("blackholeBall"))
            {
                isSetUntagged = true;
                m_ballUntagged = o;
            }
        }
    }

    private void FixedUpdate()
    {
        if(isSetUntagged2)
        {
            isSetUntagged2 = false;

            if(m_ballUntagged != null)
            {
                m_ballUntagged.transform.tag = "Untagged";
            }
        }

        if(isSetUntagged)
        {
            isSetUntagged = false;
            isSetUntagged2 = true;
        }
    }
}
