/*
 * Gives every monster type a shared sprite behaviour. The seven subclasses add nothing and differ
 * only as types, which GameMonsterItem uses to pop and push the matching pool. MonsterBase holds
 * the shadow tint and the flickering appearance effect.
 */
using System.Collections;
using UnityEngine;

public class Monster001 : MonsterBase
{
}
public class Monster002 : MonsterBase
{
}
public class Monster003 : MonsterBase
{
}
public class Monster004 : MonsterBase
{
}
public class Monster005 : MonsterBase
{
}
public class Monster006 : MonsterBase
{
}
public class Monster007 : MonsterBase
{
}
public class MonsterBase : MonoBehaviour
{
    public SpriteRenderer m_spriteMonster = null;

    /// <summary>
    /// Kept so a repeat call stops the running flicker first, leaving one coroutine writing the
    /// colour.
    /// </summary>
    private Coroutine m_coroutineAppearEffect = null;
    /*--------------------------------------------------------------------------------------
    * PlayAppearEffect : 등장 이펙트 재생
    --------------------------------------------------------------------------------------*/
    public void PlayAppearEffect()
    {
        if (m_coroutineAppearEffect != null)
        {
            StopCoroutine(m_coroutineAppearEffect);
        }

        m_coroutineAppearEffect = StartCoroutine(FlickerSprite());
    }
    /*--------------------------------------------------------------------------------------
    * 그림자 모드로 전환합니다.
    --------------------------------------------------------------------------------------*/
    public void SetShadow()
    {
        // Black at 33% alpha. FlickerSprite writes white, so running it on a shadow would undo
        // this tint.
        m_spriteMonster.color = new Color(0.0f, 0.0f, 0.0f, 0.33f);
    }
    /*--------------------------------------------------------------------------------------
    * FlickerSprite : 스프라이트 깜박임
    --------------------------------------------------------------------------------------*/
    IEnumerator FlickerSprite()
    {
        // Five cycles, each fading out then back in.
        float time = 0.0f;
        int count = 5;

        while (count > 0)
        {
            time = 0.0f;
            while (time < 1.0f)
            {
                // At five times frame time each half takes about 0.2 s, so about 2 s in all,
                // ending on opaque white.
                time += Time.deltaTime * 5.0f;
                m_spriteMonster.color = Color.Lerp(Color.white, new Color(1.0f, 1.0f, 1.0f, 0.0f), time);
                yield return null;
            }

            time = 0.0f;
            while (time < 1.0f)
            {
                time += Time.deltaTime * 5.0f;
                m_spriteMonster.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), Color.white, time);
                yield return null;
            }

            count--;
        }
    }
}
