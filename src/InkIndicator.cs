/*
 * Plays the ink bar's animations for refill, low ink and each reduction; the low-ink cue also
 * plays the alert sound.
 */
using UnityEngine;

public class InkIndicator : MonoBehaviour
{
    public Animator animator;
    public Animation clip;

    public void FillInk()
    {
        animator.Play("InkFill");
    }

    public void InkLow()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Instance.alert);
        animator.Play("InkLow");
    }

    public void ReduceInk()
    {
        animator.Play("InkReduce");
    }
}
