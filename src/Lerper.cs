/*
 * Moves its object linearly between two points over a time in seconds. The last frame's progress
 * can exceed 1, which Vector2.Lerp clamps to the end point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lerper : MonoBehaviour {

    private float i;
    private float rate;

    public void LerpFromTo(Vector2 startPos, Vector2 endPos, float time)
    {
        StartCoroutine(LerpMove(startPos, endPos,time));
    }

    IEnumerator LerpMove(Vector2 a, Vector2 b, float time)
    {
        i = 0;
        rate = 1 / time * 1f;

        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            gameObject.transform.position = Vector2.Lerp(a,b,i);
            yield return null;
        }
    }
}
