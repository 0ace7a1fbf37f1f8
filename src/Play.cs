/*
 * Starts a new game when the player presses in the middle half of the screen, between 25% and 75%
 * of its height, while the menu is showing.
 */
using UnityEngine;

public class Play : MonoBehaviour
{
    private float bottomBorder;
    private float topBorder;
    private float mousePos;

    void Awake()
    {
        bottomBorder = Screen.height * 0.25f;
        topBorder = Screen.height * 0.75f;
    }

    void Update()
    {
        mousePos = Input.mousePosition.y;
        if (UIManager.Instance.gameState == GameState.MENU && Input.GetMouseButtonDown(0) && mousePos > bottomBorder && mousePos < topBorder)
        {
            GameManager.Instance.NewGame(false);
        }
    }
}
