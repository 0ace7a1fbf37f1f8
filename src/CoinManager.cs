/*
 * Holds the persistent coin balance and prices. Every change saves the total to PlayerPrefs at
 * once, then counts the on-screen text from the old value to the new one over 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class CoinManager : MonoBehaviour
{
    public static CoinManager Instance;

    [Header("Coins")]
    public int startCoins;
    public int coins;

    [Header("Other")]
    public Text coinText;

    private int previousCoins;

    [Header("Prices")]
    public int ballUnlockPrice = 40;
    public int colorUnlockPrice = 80;
    public int giftRewardCoins = 40;
    public int videoRewardCoins = 20;
    public int continuePlayPrice = 10;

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

    void Start()
    {
        // startCoins is used only when no total has been saved yet.
        coins = PlayerPrefs.GetInt("TotalCoins", startCoins);
        StartCoroutine(UpdateCoins(0f));
    }

    public void AddCoins(int i)
    {
        previousCoins = coins;
        coins += i;
        StartCoroutine(UpdateCoins(0.3f));
    }

    public void SpendCoins(int i)
    {
        previousCoins = coins;
        coins -= i;
        StartCoroutine(UpdateCoins(0.3f));
    }

    IEnumerator UpdateCoins(float time)
    {
        PlayerPrefs.SetInt("TotalCoins", coins);
        float elapsedTime = 0;

        while(elapsedTime < time)
        {
            // For example, going from 10 to 20 over 0.3 s, the text shows Floor(15) = 15 after
            // 0.15 s. A time of 0 skips the loop and writes the final value directly.
            coinText.text = Mathf.Floor(Mathf.Lerp(previousCoins, coins, elapsedTime / time)).ToString();
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        previousCoins = coins;
        coinText.text = coins.ToString();
    }
}
