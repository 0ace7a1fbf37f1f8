/*
 * A scene-surviving singleton holding the chosen theme id. Start loads "SelectedTheme" from
 * PlayerPrefs, defaulting to 0. ChangeTheme saves the id, recolors every listed UI element and
 * spike, swaps the pen sprites and replaces the background effect object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour {

	public static ThemeManager Instance;

	public Sprite[] penSprites;
	public SpriteRenderer[] spikes;
	public Color[] colors;
	public Image[] colorElements;
	public Text[] colorText;
	public GameObject[] backgroundEffects;

	public Image penSprite;

	public Image inkIndicator;
	public Image inkFill;

	int selectedTheme;

	GameObject backgroundEffect;

	// For Static Loading or Multiple loading.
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
		if (!PlayerPrefs.HasKey("SelectedTheme")) {
			PlayerPrefs.SetInt("SelectedTheme", 0);
		}
		selectedTheme = PlayerPrefs.GetInt("SelectedTheme");
		ChangeTheme(selectedTheme);
	}

	public int SelectedTheme() {
		return selectedTheme;
	}

	public void ChangeTheme(int id) {
		selectedTheme = id;
		PlayerPrefs.SetInt("SelectedTheme", id);
		for (int i = 0; i < colorElements.Length; i++) {
			// id indexes colors, penSprites and backgroundEffects alike, so all three need an
			// entry for every theme id.
			colorElements[i].color = colors[id];
		}
		for (int i = 0; i < colorText.Length; i++) {
			colorText[i].color = colors[id];
		}
		for (int i = 0; i < spikes.Length; i++) {
			spikes[i].color = colors[id];
		}
		penSprite.sprite = penSprites[id];

		inkIndicator.sprite = penSprites[id];
		inkFill.sprite = penSprites[id];

		// The previous effect is destroyed before the new one is created, so only one exists at a
		// time.
		Destroy(backgroundEffect);
		backgroundEffect = Instantiate(backgroundEffects[id]);
	}
}
