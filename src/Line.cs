/*
 * Builds one drawn stroke. Each pointer position at least 0.1 units from the last point is added
 * to both the renderer and the edge collider, and every point after the first costs reduceInk
 * percent of the bar. The line takes the selected theme colour on its own material, which
 * OnDestroy frees.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Line : MonoBehaviour
{
    public float lineWidth = 0.15f;
    public float reduceInk = 0.5f;

    public LineRenderer currentLineRenderer;
    public EdgeCollider2D currentEdgeCollider2D;

    private List<Vector2> currentPoints;


    void Awake()
    {
        currentLineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        currentLineRenderer.material.color = ThemeManager.Instance.colors[ThemeManager.Instance.SelectedTheme()];
        currentLineRenderer.startWidth = lineWidth;
        currentLineRenderer.endWidth = lineWidth;
    }

    public void UpdateLine(Vector2 mousPos)
    {
        if (currentPoints == null)
        {
            currentPoints = new List<Vector2>();
            SetPoints(mousPos);
            return;
        }
        if(Vector2.Distance(currentPoints.Last<Vector2>(),mousPos) > 0.1f)
        {
            SetPoints(mousPos);
        }
    }

    private void SetPoints(Vector2 point)
    {
        // Drawing stops once the bar is empty, but a point can still be added when the remaining
        // ink is less than one point's cost.
        if(InkManager.Instance.currentVolume == 0f)
        {
            return;
        }

        currentPoints.Add(point);
        currentLineRenderer.positionCount = currentPoints.Count;
        currentLineRenderer.SetPosition(currentPoints.Count - 1, point);

        if (currentPoints.Count > 1)
        {
            currentEdgeCollider2D.points = currentPoints.ToArray();
            InkManager.Instance.ReduceInk(reduceInk);
        }
    }

    public bool OnePointLine()
    {
        return currentPoints.Count < 2;
    }

    void OnDestroy()
    {
        Destroy(currentLineRenderer.material);
    }
}
