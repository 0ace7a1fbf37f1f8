/*
 * Shows the unlock price on a buy button, using the ball or colour price according to theme, and
 * hides the button once every item of that kind is unlocked.
 */
using UnityEngine.UI;
using UnityEngine;

public class BuyPrice : MonoBehaviour
{
    public Text priceText;
    public bool theme;

    void Start()
    {
        if (UIManager.Instance.allBallsUnlocked == true && theme == false)
        {
            gameObject.SetActive(false);
        }
        else if (UIManager.Instance.allColorsUnlocked == true && theme == true)
        {
            gameObject.SetActive(false);
        }
        priceText.text = (theme == false) ? CoinManager.Instance.ballUnlockPrice.ToString() : CoinManager.Instance.colorUnlockPrice.ToString();
    }
}
