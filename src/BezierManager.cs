/*
 * Moves a Transform along a Bezier curve of any degree with De Casteljau's construction, run once
 * per frame in a coroutine on this singleton. Row 0 of a jagged array holds the control points.
 * Each later row interpolates neighbouring points of the row above at the current parameter, so
 * the last row's single point lies on the curve. The parameter grows by frame time times speed
 * until it passes 1, then the callback runs.
 */
using UnityEngine; 
using UnityEngine.Events; 
using System.Collections; 
using System.Collections.Generic; 

public class BezierManager : MonoSingleton<BezierManager> 
{ 
    /// <summary>
    /// Row i+1 needs one fewer slot than row i, and rows after the first are overwritten every
    /// frame.
    /// </summary>
    public void MoveObject(Transform target, Vector3[][] array_move, float speed, UnityAction onComplete)
    {
        StartCoroutine(BezierMove(target, array_move, speed, onComplete));
    }

    public void MoveObject(Transform target, Transform[] array_move, float speed, UnityAction onComplete)
    {
        StartCoroutine(BezierMove(target, array_move, speed, onComplete));
    }

    public void MoveObjectLocalPosition(Transform target, Vector3[][] array_move, float speed, UnityAction onComplete)
    {
        StartCoroutine(BezierMoveLocalPosition(target, array_move, speed, onComplete));
    }

    /// <summary>
    /// Speed 0.5 covers the whole curve in about two seconds, and speed must be positive for the
    /// loop to end.
    /// </summary>
    private IEnumerator BezierMove(Transform target, Vector3[][] array_move, float speed, UnityAction onComplete)
    {
        target.position = array_move[0][0];

        float time = 0f;
        while(time <= 1f)
        {
            time+= Time.deltaTime * speed;

            // With control points A=(0,0,0), B=(2,2,0), C=(4,0,0) and time 0.5, row 1 becomes
            // (1,1,0),(3,1,0) and row 2 becomes (2,1,0), the quadratic curve's midpoint.
            for (int i = 0, max= array_move.Length - 1; i < max; i++)
            {
                for (int j = 0, max2 = array_move[i].Length - 1; j < max2; j++)
                {
                    array_move[i + 1][j] = Vector3.Lerp(array_move[i][j], array_move[i][j + 1], time);
                }
            }
            target.position = array_move[array_move.Length - 1][0];

            yield return null;
        }       
        target.position = array_move[array_move.Length - 1][0];

        if (onComplete != null)
            onComplete();
    }

    private IEnumerator BezierMove(Transform target, Transform[] array_trans, float speed, UnityAction onComplete)
    {
        // Builds a triangular array where row i has n-i slots, so four Transforms give rows of 4,
        // 3, 2 and 1.
        Vector3[][] array_move = new Vector3[array_trans.Length][];
        for (int i = 0, max = array_trans.Length; i < max; i++)
        {
            array_move[i] = new Vector3[max - i];
        }

        // Control point positions are read once here, so moving those Transforms later does not
        // bend the running path.
        for (int i = 0, max = array_move[0].Length; i < max; i++)
        {
            array_move[0][i] = array_trans[i].position;
        }


        target.position = array_move[0][0];

        float time = 0f;
        while (time <= 1f)
        {
            time += Time.deltaTime * speed;

            for (int i = 0, max = array_move.Length - 1; i < max; i++)
            {
                for (int j = 0, max2 = array_move[i].Length - 1; j < max2; j++)
                {
                    array_move[i + 1][j] = Vector3.Lerp(array_move[i][j], array_move[i][j + 1], time);
                }
            }
            target.position = array_move[array_move.Length - 1][0];

            yield return null;
        }
        target.position = array_move[array_move.Length - 1][0];

        if (onComplete != null)
            onComplete();
    }

    private IEnumerator BezierMoveLocalPosition(Transform target, Vector3[][] arrayMovePosition, float speed, UnityAction onComplete)
    {
        target.localPosition = arrayMovePosition[0][0];
        float time = 0f;
        while (time <= 1f)
        {
            // Yielding before advancing keeps the start point for one frame. No assignment follows
            // the loop because its last pass used a time past 1, which Vector3.Lerp clamps,
            // landing on the end point.
            yield return null;
            time += Time.deltaTime * speed;

            for (int i = 0, max = arrayMovePosition.Length - 1; i < max; i++)
            {
                for (int j = 0, max2 = arrayMovePosition[i].Length - 1; j < max2; j++)
                {
                    arrayMovePosition[i + 1][j] = Vector3.Lerp(arrayMovePosition[i][j], arrayMovePosition[i][j + 1], time);
                }
            }

            target.localPosition = arrayMovePosition[arrayMovePosition.Length - 1][0];
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }

} 
