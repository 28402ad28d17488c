/*
 * Each physics step, draws 500 samples of EaseMethods.OutSine on a LineRenderer, scaled vertically
 * by 55.
 */
using EasingFunctions;
using UnityEngine;

public class EaseTester : MonoBehaviour
{
    public LineRenderer lr;
    int points = 500;

    void FixedUpdate()
    {
        lr.positionCount = points;
        Vector3[] vecs = new Vector3[points];

        for (int i = 0; i < points; i++)
        {
            // x is the index and the ease input is 0.2 per point; for example, i = 5 samples
            // OutSine(1).
            vecs[i] = new Vector2(i, EaseMethods.OutSine(0.2f * i) * 55);
        }

        lr.SetPositions(vecs);
    }
}
