/*
 * Drives one rescue target: an HP bar, a periodic help bubble, patrol movement and a fall-away
 * destroy motion. SetData binds the data and makes it point back to this view. Hits from the ball,
 * lightning and bullet layers go to the game manager, which lowers HP and, at 0 or below, calls
 * ShowDestoryEffect with a callback that pools the view. FixedUpdate then moves it down and right
 * until off-screen, runs that callback and removes the effect from the ingame controller. The help
 * text follows language changes while enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameRescueItem : MonoBehaviour
{
    public HpBar m_hpBar;
    public GameObject m_objSpeech;
    public GameObject m_objDestroyEffect;
    public GameObject m_objPerson;
    public CustomTextMesh m_textHelp;

    /// <summary>
    /// Cleared by both SetData and OnDisable, so a view taken from the pool starts in its alive
    /// state.
    /// </summary>
    private bool isDestroy = false;
    private GameRescueData m_rescueData;
    private UnityAction m_actionEffectEnd;

    /// <summary>
    /// One EffectData per view; the same instance goes to AddEffect on destroy and to RemoveEffect
    /// once the view leaves the screen.
    /// </summary>
    private EffectData effectData = new EffectData();

    private void OnEnable()
    {
        DataManager.Instance.common.eventChangeLanguage.AddListener(SetTranslate);
        SetTranslate();
    }

    private void OnDisable()
    {
        DataManager.Instance.common.eventChangeLanguage.RemoveListener(SetTranslate);
        isDestroy = false;
    }

    public void ShowDestoryEffect(UnityAction actionEffectEnd)
    {
        m_actionEffectEnd = actionEffectEnd;

        isDestroy = true;
        m_rescueData.currentDirection = DIRECTION.NONE;
        ControlManager.Instance.ingame.AddEffect(effectData);

        // Hides the person and shows the destroy effect object in its place.
        m_objPerson.SetActive(!isDestroy);
        m_objDestroyEffect.SetActive(isDestroy);
    }

    public void SetData(GameRescueData rescueData)
    {
        m_rescueData = rescueData;
        m_rescueData.rescurItem = this;
        isDestroy = false;

        ChangeHp();

        m_objPerson.SetActive(!isDestroy);
        m_objDestroyEffect.SetActive(isDestroy);
    }

    private void Update()
    {
        CheckShowHelp();
    }

    private void FixedUpdate()
    {
        if (isDestroy)
            MoveDestroyEffect();
        else if (m_rescueData.currentDirection == DIRECTION.NONE || m_rescueData.currentHP * 2 > m_rescueData.maxHP)
            return;
        else
            MoveBlock();
    }

    private void MoveDestroyEffect()
    {
        // Moves along normalized (1,-4) at speed 5, about 1.21 units right and 4.85 down per
        // second.
        Vector2 position = (Vector2)transform.localPosition + new Vector2(1, -4).normalized * 5f * Time.fixedDeltaTime;
        transform.localPosition = position;

        // The limits are tested on world position while the movement is applied in local space;
        // past x 7 or below y -9 the end callback and RemoveEffect run.
        if (7f < transform.position.x || transform.position.y < -9f)
        {
            if (m_actionEffectEnd != null)
                m_actionEffectEnd();

            ControlManager.Instance.ingame.RemoveEffect(effectData);
        }
    }

    private void MoveBlock()
    {
        // Steps one fixed tick along the current direction; at a limit it clamps and reverses,
        // e.g. moving right with max x 2 and a next x of 2.1 sets x to 2 and turns left.
        Vector2 position = (Vector2)transform.localPosition + GetMovePosition() * m_rescueData.moveSpeed * Time.fixedDeltaTime;

        if (m_rescueData.axis == AXIS_TYPE.HORIZONTAL)
        {
            if (m_rescueData.currentDirection == DIRECTION.RIGHT)
            {
                if (m_rescueData.maxMovePosition.x <= position.x)
                {
                    position.x = m_rescueData.maxMovePosition.x;
                    m_rescueData.currentDirection = DIRECTION.LEFT;
                }
            }
            else if (m_rescueData.currentDirection == DIRECTION.LEFT)
            {
                if (position.x <= m_rescueData.minMovePosition.x)
                {
                    position.x = m_rescueData.minMovePosition.x;
                    m_rescueData.currentDirection = DIRECTION.RIGHT;
                }
            }
        }
        else
        {
            // Any axis other than HORIZONTAL patrols up and down.
            if (m_rescueData.currentDirection == DIRECTION.UP)
            {
                if (m_rescueData.maxMovePosition.y <= position.y)
                {
                    position.y = m_rescueData.maxMovePosition.y;
                    m_rescueData.currentDirection = DIRECTION.DOWN;
                }
            }
            else if (m_rescueData.currentDirection == DIRECTION.DOWN)
            {
                if (position.y <= m_rescueData.minMovePosition.y)
                {
                    position.y = m_rescueData.minMovePosition.y;
                    m_rescueData.currentDirection = DIRECTION.UP;
                }
            }
        }

        transform.localPosition = position;
    }

    private Vector2 GetMovePosition()
    {
        switch (m_rescueData.currentDirection)
        {
            case DIRECTION.RIGHT: return new Vector2(1, 0);
            case DIRECTION.LEFT: return new Vector2(-1, 0);
            case DIRECTION.UP: return new Vector2(0, 1);
            case DIRECTION.DOWN: return new Vector2(0, -1);
        }

        // NONE or any other direction gives no movement.
        return Vector2.zero;
    }

    private void OnTriggerEnter2D(Collider2D o)
    {
        CollisionItem(o);
    }

    void OnCollisionEnter2D(Collision2D o)
    {
        CollisionItem(o.collider);
    }

    /// <summary>
    /// Only the ball, lightning and bullet layers count as hits; ChangeHp runs after the manager
    /// call so the bar shows the HP left after the hit.
    /// </summary>
    private void CollisionItem(Collider2D o)
    {
        if (o.gameObject.layer == LayerMask.NameToLayer("ball"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_OBJECT);
            BrickGameManager.Instance.GetGameManager().CollisionRescue(m_rescueData, COLLISION_TYPE.BALL);
            ChangeHp();
        }
        else if (o.gameObject.layer == LayerMask.NameToLayer("lightning"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_OBJECT);
            BrickGameManager.Instance.GetGameManager().CollisionRescue(m_rescueData, COLLISION_TYPE.LIGHTNING);
            ChangeHp();
        }
        else if (o.gameObject.layer == LayerMask.NameToLayer("bullet"))
        {
            SoundManager.Instance.PlayEffectSound(SoundManager.SOUND_EFFECT_TYPE.COLLISION_OBJECT);
            BrickGameManager.Instance.GetGameManager().CollisionRescue(m_rescueData, COLLISION_TYPE.BULLET);
            ChangeHp();
        }
    }

    private void ChangeHp()
    {
        // Float division so 3 of 10 HP gives 0.3 rather than integer 0.
        m_hpBar.SetHp((float)m_rescueData.currentHP / m_rescueData.maxHP);
    }

    private void CheckShowHelp()
    {
        // The countdown lives on the data; at 0 it resets to 60 seconds, shows the bubble and
        // schedules CloseHelp 3 seconds later by its method name, so renaming CloseHelp breaks the
        // call.
        m_rescueData.remainSpeechTime -= Time.deltaTime;

        if (m_rescueData.remainSpeechTime <= 0)
        {
            m_rescueData.remainSpeechTime = 60;
            m_objSpeech.SetActive(true);

            Invoke("CloseHelp", 3);
        }
    }

    private void CloseHelp()
    {
        m_objSpeech.SetActive(false);
    }

    private void SetTranslate()
    {
        m_textHelp.text = TranslateManager.Instance.GetTranslateText("Help(1)");
    }
}
