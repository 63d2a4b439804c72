/*
 * Shows one constellation star. It places itself at the star's data coordinates with y flipped,
 * sizes itself by star type, picks the lit or dim sprite from the saved open flag, and shows a
 * mineral progress label on the side the caller chose. ShowStar lights the star without touching
 * the saved data. MoveStar and MoveOriginPosition are coroutines the scene chains to jitter the
 * star in a random direction and then return it to its data position; each move takes about a
 * third of a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIConstellationStarItem : MonoBehaviour
{
    public RectTransform            m_rectStar;
    public Text                     m_textStarCount;
    public Image                    m_imgStar;
    public Sprite                   m_spriteEnable;
    public Sprite                   m_spriteDisable;

    private ConstellationStarData   m_constellationStarData;

    public void SetData(ConstellationStarData constellationStarData, DIRECTION textDirect)
    {
        m_constellationStarData = constellationStarData;
        SetPosition();
        SetStar(m_constellationStarData.size, m_constellationStarData.saveData.isOpen);
        SetStarCountText(textDirect);
    }

    public void ShowStar()
    {
        SetStar(m_constellationStarData.size, true);
    }

    private void SetPosition()
    {
        // Data y grows downward, so it is negated for Unity's upward local y; for example, data
        // (40, 120) sits at (40, -120).
        transform.localPosition = new Vector3(m_constellationStarData.x, m_constellationStarData.y * -1, 0);
    }

    private void SetStar(STAR_SIZE_TYPE type, bool isEnable)
    {
        m_rectStar.sizeDelta = type == STAR_SIZE_TYPE.LARGE ? new Vector2(30, 30) : new Vector2(20, 20);
        m_imgStar.sprite = isEnable ? m_spriteEnable : m_spriteDisable;
    }

    private void SetStarCountText(DIRECTION textDirect)
    {
        // The label appears only on a closed star that has received at least one mineral; for
        // example, 2 minerals on a large star reads "2/5", against the 5 (large) or 3 (other
        // sizes) needed.
        m_textStarCount.gameObject.SetActive(!m_constellationStarData.saveData.isOpen && m_constellationStarData.saveData.mineral > 0);
        m_textStarCount.text = string.Format("{0}/{1}", m_constellationStarData.saveData.mineral, m_constellationStarData.size == STAR_SIZE_TYPE.LARGE ? 5 : 3);
        m_textStarCount.transform.localPosition = GetTextPosition(textDirect);
    }

    private Vector3 GetTextPosition(DIRECTION direct)
    {
        switch (direct)
        {
            // NONE and any value not listed here put the label above the star.
            default:
            case DIRECTION.NONE:
            case DIRECTION.UP:
                return new Vector3(0, 25, 0);
            case DIRECTION.DOWN:
                return new Vector3(0, -25, 0);
            case DIRECTION.RIGHT:
                return new Vector3(25, 0, 0);
            case DIRECTION.LEFT:
                return new Vector3(-25, 0, 0);
        }
    }

    public void PlayEffect(float distance)
    {
        StartCoroutine(MoveStar(distance));
    }

    public IEnumerator MoveOriginPosition()
    {
        Vector3 currentPosi = transform.localPosition;
        Vector3 nextPosi = new Vector3(m_constellationStarData.x, m_constellationStarData.y * -1, 0);
        float time = 0;
        while (time < 1)
        {
            time += (Time.deltaTime * 3);
            transform.localPosition = Vector3.Lerp(currentPosi, nextPosi, time);
            yield return null;
        }
        transform.localPosition = nextPosi;
    }

    public IEnumerator MoveStar(float distance)
    {
        Vector3 currentPosi = transform.localPosition;
        Vector3 nextPosi = GetNextPosition(distance);
        float time = 0;
        while (time < 1)
        {
            time += (Time.deltaTime * 3);
            transform.localPosition = Vector3.Lerp(currentPosi, nextPosi, time);
            yield return null;
        }
        transform.localPosition = nextPosi;
    }

    private Vector3 GetNextPosition(float distance)
    {
        // Angle from the star's current spot toward its data position, measured in data space (y
        // down, hence the negated current y), plus up to 30 degrees of random spread either way.
        float angle = GetAngle(transform.localPosition.x, -transform.localPosition.y, m_constellationStarData.x, m_constellationStarData.y);
        angle = angle + UnityEngine.Random.Range(-30.0f, 30.0f);
        // Negating the sine converts back to Unity's y-up space, so each step heads roughly back
        // toward the star's home position rather than away from it.
        return new Vector3(Mathf.Cos(GetRadianFromAngle(angle)), -Mathf.Sin(GetRadianFromAngle(angle))) * distance + transform.localPosition;
    }

    private float GetAngle(float startX, float startY, float endX, float endY)
    {
        float differenceX = endX - startX;
        float differenceY = endY - startY;
        return Mathf.Atan2(differenceY, differenceX) * Mathf.Rad2Deg;
    }

    private float GetRadianFromAngle(float angle)
    {
        return Mathf.Deg2Rad * angle;
    }
}
