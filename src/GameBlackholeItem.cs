using UnityEngine;

/// <summary>
/// Sends an entering ball to a random output hole, tagging it so the arrival hole does not send it
/// on again.
/// </summary>
public class GameBlackholeItem : MonoBehaviour
{
    private GameBlackholeData m_blackholeData = null;
    public Animator m_animBlock = null;

    private bool isSetUntagged = false;
    private bool isSetUntagged2 = false;
    private Collider2D m_ballUntagged = null;

    public void PlayBigballEffect()
    {
        m_animBlock.Play("BigballCollision", -1, 0.0f);
    }

    public void SetData(GameBlackholeData blackholeData)
    {
        m_blackholeData = blackholeData;
        m_blackholeData.blockHoleItem = this;
    }

    void OnTriggerEnter2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_BLACKHALL);

            // A tagged ball has just arrived from another hole, so it only gets a random new
            // direction.
            if (o.transform.CompareTag("blackholeBall"))
            {
                o.GetComponent<GameBallItem>().ChangeRandomDirection();
            }
            else
            {
                o.transform.tag = "blackholeBall";
                // listOutput must be non-empty, or Random.Range(0, 0) gives index 0 and the lookup
                // fails.
                o.transform.position = m_blackholeData.listOutput[Random.Range(0, m_blackholeData.listOutput.Count)].blockHoleItem.transform.position;
            }
        }
    }

    void OnTriggerExit2D(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            if (o.transform.CompareTag("blackholeBall"))
            {
                // The tag is cleared two FixedUpdate steps later, not at once, so the ball is
                // clear of the trigger first. A ball still waiting from an earlier exit is out of
                // the trigger already and is cleared now, so this one does not take its place.
                if ((isSetUntagged || isSetUntagged2) && m_ballUntagged != null && m_ballUntagged != o)
                {
                    m_ballUntagged.transform.tag = "Untagged";
                    isSetUntagged2 = false;
                }
                isSetUntagged = true;
                m_ballUntagged = o;
            }
        }
    }

    void FixedUpdate()
    {
        // Second step: clears the tag set two physics steps after exit.
        if (isSetUntagged2)
        {
            isSetUntagged2 = false;
            if (m_ballUntagged != null)
            {
                m_ballUntagged.transform.tag = "Untagged";
            }
        }
        // First step: arms the second flag for the next FixedUpdate.
        if (isSetUntagged)
        {
            isSetUntagged = false;
            isSetUntagged2 = true;
        }
    }
}
