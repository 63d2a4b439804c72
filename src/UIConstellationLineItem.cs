/*
 * Draws a straight UI line between two star transforms. It places this object at the start star,
 * stretches the child rect to the distance between the stars and rotates it toward the end star.
 * SetData draws the line once and turns following off; SetFollow(true) makes Update redraw it
 * every frame so it tracks moving stars. ShowLineEffect is a separate coroutine that grows a line
 * between two points over about half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIConstellationLineItem : MonoBehaviour
{
    public RectTransform        m_transLine;
    
    private Transform           m_transStart;
    private Transform           m_transEnd;
    private bool                m_isFollow;

    public void SetData(Transform transStart, Transform transEnd)
    {
        m_transStart = transStart;
        m_transEnd = transEnd;
        SetLine();
        SetFollow(false);
    }

    public void SetFollow(bool isFollow)
    {
        m_isFollow = isFollow;
    }

    private void Update()
    {
        if (m_isFollow)
        {
            SetLine();
        }
    }

    private void SetLine()
    {
        transform.localPosition = m_transStart.localPosition;
        // Thickness is fixed at 2, and the length uses local positions, so both stars need to
        // share one parent space for the line to meet them.
        m_transLine.sizeDelta = new Vector2(Vector3.Distance(m_transStart.localPosition, m_transEnd.localPosition), 2);
        transform.localEulerAngles = new Vector3(0, 0, GetAngle(m_transStart.localPosition.x, m_transStart.localPosition.y, m_transEnd.localPosition.x, m_transEnd.localPosition.y));
    }

    private float GetAngle(float startX, float startY, float endX, float endY)
    {
        float differenceX = endX - startX;
        float differenceY = endY - startY;
        return Mathf.Atan2(differenceY, differenceX) * Mathf.Rad2Deg;
    }

    public IEnumerator ShowLineEffect(Vector3 from, Vector3 to)
    {
        m_isFollow = false;
        transform.localPosition = from;
        m_transLine.sizeDelta = Vector2.zero;
        transform.localEulerAngles = new Vector3(0, 0, GetAngle(from.x, from.y, to.x, to.y));

        float distance = Vector3.Distance(from, to);
        float time = 0;
        while (time < 1)
        {
            // Doubling deltaTime brings time to 1 after about 0.5 s; Lerp clamps any overshoot,
            // and the assignment after the loop sets the full length.
            time += (Time.deltaTime * 2);
            m_transLine.sizeDelta = new Vector2(Mathf.Lerp(0, distance, time), 2);
            yield return null;
        }
        m_transLine.sizeDelta = new Vector2(distance, 2);
    }
}
