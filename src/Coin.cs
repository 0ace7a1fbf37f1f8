/*
 * Runs a pickup coin's life. EnableCoin resets and shows the coin and starts a timer that plays
 * the CoinCollected animation if the coin is not picked up in time. CollectCoin disables the
 * collider, plays particles and hides the sprite after 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    public ParticleSystem particles;
    public Animator animator;
    public SpriteRenderer sprite;

    private bool collected;

    public void CollectCoin()
    {
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        particles.Play();
        collected = true;
        StartCoroutine(HideSprite(0.1f));
    }

    IEnumerator DisableCoin(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The collected flag stops the timeout from replaying the animation on a coin that was
        // already picked up.
        if (!collected)
        {
            gameObject.GetComponent<PolygonCollider2D>().enabled = false;
            animator.Play("CoinCollected");
        }
    }
    public void EnableCoin(float delay)
    {
        collected = false;
        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        animator.Play("Coin");
        sprite.enabled = true;
        StartCoroutine(DisableCoin(delay));
    }

    IEnumerator HideSprite(float delay)
    {
        yield return new WaitForSeconds(delay);
        sprite.enabled = false;
    }
}
