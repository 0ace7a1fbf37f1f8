/*
 * Places four walls just outside the camera's visible edges when the scene starts.
 */
using UnityEngine;

public class WallManager : MonoBehaviour {

    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject wall4;

	float originalX;
    float originalY;

	void Start() {
		SetWall();
	}

	void SetWall() {
        originalX = -Camera.main.orthographicSize * Camera.main.aspect;
        // With orthographicSize 5 and a width-to-height ratio of 0.5, originalX is -2.5 and
        // originalY is -5, so the walls sit at x ±3 and y ±5.5.
        originalY = originalX / ((float)Screen.width / (float)Screen.height);
		wall1.transform.position = new Vector3(originalX - .5f, 0, 0);
        wall2.transform.position = new Vector3(Camera.main.orthographicSize * Camera.main.aspect + .5f, 0, 0);
        wall3.transform.position = new Vector3(0, originalY - .5f, 0);
        wall4.transform.position = new Vector3(0, -(originalY - .5f), 0);
	}
}
