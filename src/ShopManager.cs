/*
 * A scene-surviving singleton for the shop screen. Start fills the price and coin labels from the
 * consumables list. The button handlers grant coins or set the "NoAds" flag. The unlock-all
 * handlers write every "Ball<i>" or "Theme<i>" key to 1 and hide the matching price and buy-all
 * controls on UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using ChartboostSDK;
using Heyzap;

public class ShopManager : MonoBehaviour {

	public static ShopManager Instance;

	[Header("In App Purchases Value")]
	public IAPConsumableObject[] consumables;

	public string[] nonconsumables;

	public Text[] buttonShopTexts;
	public Text[] shopCoinTexts;

	// For Static Loading or Multiple loading.
	void Awake()
	{
		// The first instance becomes Instance, and later duplicates are destroyed.
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);  // This is now Our static Instance so program don not lose it.
	}

	void Start()
	{
		// buttonShopTexts needs at least as many entries as consumables, and consumables at least
		// as many as shopCoinTexts, or indexing throws.
		for (int i = 0; i < consumables.Length; ++i)
		{
			buttonShopTexts[i].text = consumables[i].currency;
		}

		for (int k = 0; k < shopCoinTexts.Length; ++k)
		{
			// A value of 100 shows as "+100".
			shopCoinTexts[k].text = "+" + consumables[k].value.ToString();
		}
	}

	public void ButtonRemoveAdsClicked()
	{
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		UIManager.Instance.noAdsButton.SetActive(false);

		PlayerPrefs.SetInt("NoAds", 1);
	}

	public void ButtonRestoreClicked()
	{
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
	}

	public void ButtonBuyCoinsClicked(int i)
	{
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		CoinManager.Instance.AddCoins(consumables[i].value);
		AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
	}

	public void UnlockAllBallsClicked() {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		UnlockAllBalls();
	}

	public void UnlockAllBalls() {
		for (int i = 0; i < GameManager.Instance.ballPrefabs.Length; i++) {
			// These are the keys SelectBall reads, so its tiles unlock on their next Update.
			PlayerPrefs.SetInt("Ball" + i, 1);
		}
		UIManager.Instance.priceBalls.SetActive(false);
		UIManager.Instance.allBallsUnlocked = true;
		UIManager.Instance.buyAllBallsButton.SetActive(false);
		AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
	}

	public void UnlockAllColorsClicked() {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		UnlockAllColors();
	}

	public void UnlockAllColors() {
		for (int i = 0; i < ThemeManager.Instance.penSprites.Length; i++) {
			// Swatches pick up the new keys in their next RefreshButton.
			PlayerPrefs.SetInt("Theme" + i, 1);
		}
		UIManager.Instance.priceThemes.SetActive(false);
		UIManager.Instance.allColorsUnlocked = true;
		UIManager.Instance.buyAllColorsButton.SetActive(false);
		AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
	}
}
