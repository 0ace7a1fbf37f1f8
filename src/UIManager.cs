using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Heyzap;

using ChartboostSDK;

using GooglePlayGames;

public enum GameState
{
	MENU,
	PLAYING,
	PAUSED,
	POPUP,
	PREGAMEOVER,
	GAMEOVER,
};

public class UIManager : MonoBehaviour
{
	public static UIManager Instance;

	[Header("Game States")]
	public GameState gameState;
	private GameState tempState;
	
	[Header("Popups")]
	public GameObject menuBallSelector;
	public GameObject menuSettings;
	public GameObject menuColorSelector;
	public GameObject menuShop;
	public GameObject menuGift;
	public GameObject menuPreGameover;
	public GameObject menuGameover;
	public GameObject menuPause;
	public GameObject menuMain;

	public GameObject menuPrivacyPolicy;

	public GameObject gameplayUI;
	public GameObject freeSpin;

	[Header("Other")]
	public GameObject scoreLabel;
	public GameObject middleButtons;
	public GameObject startMenu;
	public GameObject noAdsButton;
	public GameObject buyAllBallsButton;
	public GameObject buyAllColorsButton;
	public GameObject priceBalls;
	public GameObject priceThemes;
	public GameObject buttonContinue;

	public Button shopButton;


	public bool allBallsUnlocked;
	public bool allColorsUnlocked;
	public bool noAds;

	int numOfPopups;

	void Awake()
	{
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

	void Start() {
#if UNITY_ANDROID
		Chartboost.cacheInterstitial(CBLocation.Default);
#endif
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
#if UNITY_ANDROID
		HZIncentivizedAd.Fetch();
#endif

#if UNITY_ANDROID
    GooglePlayGames.PlayGamesPlatform.Activate();
#endif

        if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(success => {
			});
		}

		Application.targetFrameRate = 60;

		gameState = GameState.MENU;
		MenuMainChangeState(true);
		startMenu.SetActive(true);
		CheckIfAllBallsIsUnlocked();
		CheckIfAllColorsIsUnlocked();
		priceBalls.SetActive(!Instance.allBallsUnlocked);
		priceThemes.SetActive(!Instance.allColorsUnlocked);
		Invoke("Music", .5f);

	}

	IEnumerator GameStatesDebug(float delay) {
		while (true) {
			Debug.Log("Current state: " + gameState + "   Previous state: " + tempState);
			yield return new WaitForSeconds(delay);
		}
	}

	void Music()
	{
		AudioManager.Instance.PlayMusic(AudioManager.Instance.bgMusic);
	}

	public void ScoreLabelChangeState(bool state) {
		scoreLabel.SetActive(state);
	}

	public void MenuMainChangeState(bool state) {
		ChangeMenuState(GameState.MENU, state);
		menuMain.SetActive(state);
	}

	void ChangeMenuState(GameState newState, bool state) {
		if (state) {
			if (newState == GameState.POPUP) {
				numOfPopups++;
			}
			if (numOfPopups == 1 || newState != GameState.POPUP) {
				tempState = gameState;
				gameState = newState;
			}
		} else {
			if (newState == GameState.POPUP && numOfPopups > 0) {
				numOfPopups--;
			}
			if (numOfPopups == 0) {
				gameState = tempState;
				tempState = newState;
			}
		}
	}

	public void MenuBallSelectorChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		ChangeMenuState(GameState.POPUP, state);
		menuBallSelector.SetActive(state);
	}

	public void MenuSettingsChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		ChangeMenuState(GameState.POPUP, state);
		menuSettings.SetActive(state);
	}

	public void FreeSpinState(bool state){
		ChangeMenuState(GameState.POPUP, state);
		freeSpin.SetActive(state);
		ChangeMenuState(GameState.POPUP, state);
		shopButton.interactable = !state;
	}

	public void MenuPauseChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		menuPause.SetActive(state);
	}

	public void MenuColorSelectorChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		ChangeMenuState(GameState.POPUP, state);
		menuColorSelector.SetActive(state);
	}

	public void MenuShopChangeState(bool state) {
        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
        ChangeMenuState(GameState.POPUP, state);
		shopButton.interactable = !state;
		menuShop.SetActive(state);
		if (state) {
			GameManager.Instance.Stop();
		}
	}

	public void MenuGiftChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		ChangeMenuState(GameState.POPUP, state);
		shopButton.interactable = !state;
		if (state) {
			RewardsManager.Instance.ResetGiftAnimation();
		}
		menuGift.SetActive(state);
	}

	public void MenuPreGameoverChangeState(bool state) {
        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
        menuPreGameover.SetActive(state);
		if (state) {
			shopButton.interactable = state;
		}
	}

	public void MenuGameoverChangeState(bool state) {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		menuGameover.SetActive(state);
		if (state) {
			shopButton.interactable = state;
		}
	}

	public void GameplayUIChangeState(bool state) {
		gameplayUI.SetActive(state);
	}

	public void ShowGameoverMenu() {
		if (ScoreManager.Instance.HasNewHighScore()) {
			AudioManager.Instance.PlayEffects(AudioManager.Instance.highScore);
		}
		Instance.ScoreLabelChangeState(false);
		GameplayUIChangeState(false);
		MenuGameoverChangeState(true);
		MenuMainChangeState(true);
		startMenu.SetActive(false);
		MenuPreGameoverChangeState(false);
		GameManager.Instance.Stop();
		ScoreManager.Instance.UpdateScoreTexts();
		middleButtons.transform.localPosition = new Vector2(0, -400);
		Instance.gameState = GameState.MENU;
	}

	public void Home() {
		Application.targetFrameRate = 30;

		Instance.ScoreLabelChangeState(false);
		GameplayUIChangeState(false);
		MenuPauseChangeState(false);
		MenuMainChangeState(true);
		startMenu.SetActive(true);
		GameManager.Instance.HidePlayer();
		GameManager.Instance.ResetBallPosition();
		GameManager.Instance.ShowPlayer();
		GameManager.Instance.ClearScene("Fill", "Obstacle", "Line");
		Time.timeScale = 1;

		GameManager.Instance.Stop();
		GameManager.Instance.SpikesChangeState(false);
		middleButtons.transform.localPosition = new Vector2(0, -800);
		Instance.gameState = GameState.MENU;
	}

	public void CheckIfAllBallsIsUnlocked() {
		int numOfUnlockedBalls = 0;
		allBallsUnlocked = false;
		for (int i = 0; i < GameManager.Instance.ballPrefabs.Length; i++) {
			if (PlayerPrefs.GetInt("Ball" + i) == 1 || i == 0) {
				numOfUnlockedBalls++;
			}
		}
		if (numOfUnlockedBalls == GameManager.Instance.ballPrefabs.Length) {
			PlayerPrefs.SetInt("AllBallsUnlocked", 1);
			allBallsUnlocked = true;
		}
		priceBalls.SetActive(!allBallsUnlocked);
	}

	public void CheckIfAllColorsIsUnlocked() {
		int numOfUnlockedColors = 0;
		allColorsUnlocked = false;
		for (int i = 0; i < ThemeManager.Instance.colors.Length; i++) {
			if (PlayerPrefs.GetInt("Theme" + i) == 1) {
				numOfUnlockedColors++;
			}
		}
		if (numOfUnlockedColors == ThemeManager.Instance.colors.Length) {
			PlayerPrefs.SetInt("AllThemesUnlocked", 1);
			allColorsUnlocked = true;
		}
		priceThemes.SetActive(!allColorsUnlocked);
	}
	
	public void ButtonRateClicked() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.ice.draw_bouncer&hl=en");
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
	}

	public void ButtonWatchVideoForCoinsClicked() {

        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.SetDisplayListener(delegate (string adState, string adTag) {
                if (adState == "incentivized_result_complete") CoinManager.Instance.AddCoins(10);
            });
            HZIncentivizedAd.Show();
        }

        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
	}

    public void ButtonVideoContinueClicked()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }

        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);

        GameManager.Instance.Stop();
    }

    public void ContinueClicked() {
        CoinManager.Instance.SpendCoins(CoinManager.Instance.continuePlayPrice);

		AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
    }

    // ** Show Main leaderboard **
    public void ButtonLeaderboardClicked()
    {
        Social.ShowLeaderboardUI();
        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
    }
    // ** End of Show Main Leaderboard **


    public void PauseGame()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);

        if (gameState == GameState.PAUSED)
        {
            gameState = GameState.PLAYING;
            shopButton.interactable = false;
            Time.timeScale = 1;
        }
        else
        {
            gameState = GameState.PAUSED;
            shopButton.interactable = false;
            Time.timeScale = 0;
        }
    }
}
