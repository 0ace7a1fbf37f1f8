/*
 * A tile in the ball picker whose GameObject name is its ball index. Each frame it highlights
 * itself when that index matches "SelectedBall" in PlayerPrefs, and greys out while "Ball<index>"
 * is 0. Clicking a locked tile tries to buy it. Clicking an unlocked tile selects the ball, and a
 * second click on the same tile starts a game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectBall : MonoBehaviour {

	public Image bg;
	public Image ballImage;
	public GameObject lockObject;

	bool locked;
	int ballIndex;
	int clickNumber;


	void OnEnable()
	{
		if (bg.enabled)
		{
			// Counting an already selected tile as clicked once lets the next click start the
			// game.
			clickNumber = 1;
		}
	}

	void Awake() {
		bg = gameObject.GetComponent<Image>();
		// int.Parse throws if the name is not an integer.
		ballIndex = int.Parse(name);
	}

	void Update() {
		CheckSelected();
		CheckUnlocked();
	}

	void CheckSelected() {
		bg.enabled = PlayerPrefs.GetInt("SelectedBall") == ballIndex;
		if (!bg.enabled)
		{
			clickNumber = 0;
		}
	}

	public void SelectBallClick() {
		AudioManager.Instance.PlayEffects(AudioManager.Instance.buttonClick);
		clickNumber++;
		// Example: on an unselected tile the count goes 0 to 1 (select), then 1 to 2 (start after
		// 0.2 s); Update resets unselected tiles to 0.
		if (clickNumber > 2)
		{
			clickNumber = 0;
		}
		if (locked) {
			UnlockBall();
		} else {
			PlayerPrefs.SetInt("SelectedBall", ballIndex);
			GameManager.Instance.ChangeBall();

			if (clickNumber == 2) {
				StartCoroutine(StartGame(0.2f));
			}
		}
	}

	IEnumerator StartGame(float delay) {
		yield return new WaitForSeconds(delay);
		UIManager.Instance.MenuBallSelectorChangeState(false);
		UIManager.Instance.MenuMainChangeState(false);
		UIManager.Instance.MenuGameoverChangeState(false);
		GameManager.Instance.ChangeBall();
		GameManager.Instance.ShowPlayer();
		GameManager.Instance.NewGame(false);
	}

	void CheckUnlocked() {
		// Ball 0 is never shown locked, whatever its key holds.
		if (PlayerPrefs.GetInt("Ball" + ballIndex) == 0 && ballIndex > 0) {
			lockObject.SetActive(true);
			ballImage.color = new Color(.45f, .45f, .45f, 1);
			locked = true;
		} else {
			lockObject.SetActive(false);
			ballImage.color = new Color(1, 1, 1, 1);
			locked = false;
		}
	}

	void UnlockBall() {
		if (CoinManager.Instance.coins >= CoinManager.Instance.ballUnlockPrice) {
			CoinManager.Instance.SpendCoins(CoinManager.Instance.ballUnlockPrice);
			AudioManager.Instance.PlayEffects(AudioManager.Instance.coin);
			locked = false;
			PlayerPrefs.SetInt("Ball" + ballIndex, 1);
			UIManager.Instance.CheckIfAllBallsIsUnlocked();
		} else {
			AudioManager.Instance.PlayEffects(AudioManager.Instance.noMoney);
		}
	}
}
