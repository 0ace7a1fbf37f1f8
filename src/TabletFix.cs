/*
 * Widens the canvas reference resolution and scales by width on screens whose height-to-width
 * ratio rounds to 1.33.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabletFix : MonoBehaviour
{
    void Start()
    {
        float ratio = (float) Screen.height / (float) Screen.width;
        ratio = (float) System.Math.Round(ratio, 2);
        // Example: a screen 1536 wide and 2048 high gives 1.333, which rounds to 1.33.
        if (ratio == 1.33f)
        {
            GetComponent<Canvas>().GetComponent<CanvasScaler>().referenceResolution = new Vector2(1650, 1920);
            GetComponent<Canvas>().GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
    }
}
