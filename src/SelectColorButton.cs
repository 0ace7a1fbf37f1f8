/*
 * A theme swatch whose GameObject name is its theme id; it is unlocked when "Theme<id>" in
 * PlayerPrefs is 1. Every frame it frames itself if ThemeManager has it selected, and greys out
 * while locked. A click on an unselected swatch applies the theme, or, if the swatch is locked,
 * buys it with coins and applies it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectColorButton : MonoBehaviour {
	
	public Image frame;
	public Image img;
	public GameObject lockObject;

	bool unlocked;

	int id;

	void Awake() {
		id = int.Parse(gameObject.name);
		if (id == 0) {
			// Theme 0 is forced unlocked on every start.
			PlayerPrefs.SetInt("Theme" + id, 1);
		}
		if (!PlayerPrefs.HasKey("Theme" + id)) {
			PlayerPrefs.SetInt("Theme" + id, 0);
		}
		unlocked = PlayerPrefs.GetInt("Theme" + id) == 1;
	}

	void Update() {
		RefreshButton();
	}

	void RefreshButton() {
		frame.enabled = ThemeManager.Instance.SelectedTheme() == id;
		// Only a locked swatch re-reads its key, so a bulk unlock written to PlayerPrefs elsewhere
		// shows up without a restart.
		if (!unlocked) {
			unlocked = PlayerPrefs.GetInt("Theme" + id) == 1;
		}
		if (unlocked) {
			lockObject.SetActive(false);
			img.color = new Color(1, 1, 1, 1);
		} else {
			lockObject.SetActive(true);
			img.color = new Color(.45f, .45f, .45f, 1);
		}
	}

	public void ThemeClicked() {
		if (ThemeManager.Instance.SelectedTheme() != id) {
			if (unlocked) {
				AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
				SelectTheme();
			} else {
				UnlockTheme();
			}
		}
	}

	void SelectTheme() {
		ThemeManager.Instance.ChangeTheme(id);
		frame.enabled = true;
	}

	void UnlockTheme() {
		if (CoinManager.Instance.coins >= CoinManager.Instance.colorUnlockPrice) {
			AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
			CoinManager.Instance.SpendCoins(CoinManager.Instance.colorUnlockPrice);
			AudioManager.Instance.PlayEffects(AudioManager.Instance.addMoney);
			PlayerPrefs.SetInt("Theme" + id, 1);
			unlocked = true;
			lockObject.SetActive(false);
			SelectTheme();
			UIManager.Instance.CheckIfAllColorsIsUnlocked();
		} else {
			AudioManager.Instance.PlayEffects(AudioManager.Instance.noMoney);
		}
	}
}
