/*
 * Grows an obstacle from zero to a given scale, then shrinks it away before destroying it. It
 * hides itself 3 seconds after Start unless it is hit first. Hide can begin while Show is still
 * running, so the resizing flag lets Hide stop the grow coroutine and the two never fight over the
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    private bool resizing;
    private Coroutine showRoutine;

    void Start()
    {
        Invoke("HideObstacle", 3f);
    }

    public void ShowObstacle(Vector3 size)
    {
        showRoutine = StartCoroutine(Show(size, 0.15f));
    }

    public void HideObstacle()
    {
        StartCoroutine(Hide(transform.localScale, 0.1f));
        // The 0.1 s delay matches the shrink time, so the object is removed as the shrink
        // finishes.
        Destroy(gameObject, 0.1f);
    }

    IEnumerator Show(Vector3 size, float time)
    {
        float i = 0;
        float rate = 1 / time * 1f;
        resizing = true;
        while(i < 1f)
        {
            i += Time.deltaTime * rate;
            gameObject.transform.localScale = Vector3.Lerp(Vector3.zero, size, i);
            yield return null;
        }
        resizing = false;
    }

    IEnumerator Hide(Vector3 size, float time)
    {
        float i = 0;
        float rate = 1 / time * 1f;

        while (i < 1f)
        {
            if (resizing)
            {
                if (showRoutine != null)
                {
                    StopCoroutine(showRoutine);
                }
                resizing = false;
            }

            i += Time.deltaTime * rate;
            gameObject.transform.localScale = Vector3.Lerp(size, Vector3.zero, i);
            yield return null;
        }
    }
}
