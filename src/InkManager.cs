/*
 * Tracks the ink level from 0 to 1 and mirrors it on a fill image. During play, LateUpdate drains
 * a fixed amount each frame, and lines and obstacle hits drain more through ReduceInk. Fillers
 * restore ink through FillInk, and the low-ink cue plays once each time the level falls below 0.4.
 */
using UnityEngine.UI;
using UnityEngine;

public class InkManager : MonoBehaviour
{
    public static InkManager Instance {get;set;}

    public float volumeMax = 1f;
    public float currentVolume = 1f;
    public float percent = 1f;
    public float fillPercent = 1f;

    public Image fillIndicator;
    public GameObject indicator;
    [Header("Ink reduce per second")]
    public float inkReduce = 6f;

    private float inkReduceFloat;
    private bool lowInk;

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

    void LateUpdate()
    {
        if(UIManager.Instance.gameState != GameState.PLAYING)
        {
            return;
        }

        ReduceInk(inkReduceFloat);

        // This is reached on every frame that ends empty while the state stays PLAYING.
        if (currentVolume <= 0)
        {
            GameManager.Instance.PreGameover();
        }

        if (currentVolume < 0.4f && !lowInk)
        {
            indicator.GetComponent<InkIndicator>().InkLow();
            lowInk = true;
        }

        // Clearing the flag once the level is back at 0.4 or above lets the cue play again on the
        // next drop.
        lowInk &= currentVolume < 0.4;
    }

    void Start()
    {
        // With the default of 6, each frame passes 0.06 to ReduceInk, which divides by 100 again
        // and removes 0.0006 of the bar.
        inkReduceFloat = inkReduce / 100f;
        ResetInk();
    }

    public void ResetInk()
    {
        currentVolume = percent * volumeMax;
    }

    public void ReduceInk(float reduce)
    {
        indicator.GetComponent<InkIndicator>().ReduceInk();

        // Any amount of 100 or more empties the bar. Smaller amounts are percentages, and the
        // level is clamped so it never goes below 0.
        if (reduce < 100f)
        {
            if (currentVolume - (reduce / 100) > 0f)
            {
                currentVolume -= reduce / 100;
            }
            else
            {
                currentVolume = 0f;
            }
        }
        else
        {
            currentVolume = 0f;
        }
        fillIndicator.fillAmount = currentVolume;
    }

    public void FillInk()
    {
        indicator.GetComponent<InkIndicator>().FillInk();
        
        if (currentVolume + fillPercent > 1)
        {
            currentVolume = 1f;
        }
        else
        {
            currentVolume += fillPercent;
        }
        fillIndicator.fillAmount = currentVolume;
    }
}
