/*
 * Turns pointer drags into drawn lines during play. A press starts a new Line at the pointer, but
 * only with ink left; dragging extends it while ink remains, and releasing ends it. Each new
 * stroke replaces the previous one, because CreateLine first destroys the active objects tagged
 * Line.
 */
using UnityEngine;

/// <summary>
/// Singleton kept across scene loads; it handles input only in the PLAYING state.
/// </summary>
public class DrawController : MonoBehaviour
{
    public static DrawController Instance;
    public GameObject linePrefab;

    private Line activeLine;
    private GameObject currentLine;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }else if(Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if(UIManager.Instance.gameState == GameState.PLAYING)
        {
            if (Input.GetMouseButtonDown(0) && InkManager.Instance.currentVolume > 0f)
            {
                CreateLine();
            }
            // This check runs after the press check, so a press and release in the same frame
            // create and end a line within one Update.
            if (Input.GetMouseButtonUp(0))
            {
                DestroyLine();
            }
            if (activeLine != null)
            {
                if (InkManager.Instance.currentVolume > 0f)
                {
                    Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    activeLine.UpdateLine(mousePos);
                }
            }
        }
    }

    public void DestroyLine()
    {
        // A stroke that never got a second point is removed on release. Longer strokes stay until
        // the ball hits them or a new stroke begins.
        if (activeLine != null && currentLine != null && currentLine.GetComponent<Line>().OnePointLine())
        {
            Destroy(currentLine);
        }
        activeLine = null;
        currentLine = null;
    }

    public void CreateLine()
    {
        GameObject[] lines = GameObject.FindGameObjectsWithTag("Line");
        if (lines.Length > 0)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                Destroy(lines[i]);
            }
        }
        currentLine = Instantiate(linePrefab);
        activeLine = currentLine.GetComponent<Line>();
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        activeLine.UpdateLine(mousePos);
    }
}
