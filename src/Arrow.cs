/*
 * Shows an animated hint while the coin balance reaches an unlock price, and hides it once the
 * balance drops below that price.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
    public Image img;
    public Animator animator;
    public bool theme;

    private bool playing;
    private int coinsToUnlock;

    void Start()
    {
        // theme selects the colour price and otherwise the ball price; it is read only once here,
        // so later edits to either price are not picked up.
        coinsToUnlock = theme ? CoinManager.Instance.colorUnlockPrice  : CoinManager.Instance.ballUnlockPrice;
    }
    void Update()
    {
        if(!playing && CoinManager.Instance.coins >= coinsToUnlock)
        {
            playing = true;
            img.enabled = true;
            animator.enabled = true;
        }
        if(playing && CoinManager.Instance.coins < coinsToUnlock)
        {
            playing = false;
            img.enabled = false;
            animator.enabled = false;
        }
    }
}
