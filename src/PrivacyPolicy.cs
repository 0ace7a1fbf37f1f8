/*
 * Keeps a privacy-consent flag in PlayerPrefs under "PrivacyConsent" as 0 or 1 and mirrors it on
 * screen. Start reads the stored value, and AcceptClick flips it and writes it back. Both then
 * pass the result to PrivacyChangeState, which redraws the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicy : MonoBehaviour {

	[Header("Buttons")]
	public GameObject accept;
	public GameObject ok;

	[Header("Other")]
	public GameObject check;
	public Color color1;
	public Color color2;

	[Header("Privacy Link")]
	public string privacyPolicyLink;

	bool privacyConsent;

	void Start ()
	{
		if (!PlayerPrefs.HasKey ("PrivacyConsent")) {
			// Seeding 0 makes a first launch read as not consented.
			PlayerPrefs.SetInt ("PrivacyConsent", 0);
		}
		privacyConsent = PlayerPrefs.GetInt ("PrivacyConsent") == 1;
		PrivacyChangeState (privacyConsent);
	}

	void PrivacyChangeState(bool state) {
		check.SetActive(state);
		// The OK button can be pressed only after consent; color2 marks the consented look, and
		// color1 the default.
		ok.GetComponent<Button>().interactable = state;
		if (state) {
			accept.GetComponent<Image>().color = color2;
			ok.GetComponent<Image>().color = color2;
		} else {
			accept.GetComponent<Image>().color = color1;
			ok.GetComponent<Image>().color = color1;
		}
	}

	public void AcceptClick ()
	{
		AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);
		privacyConsent = !privacyConsent;
		if (!privacyConsent) {
			PlayerPrefs.SetInt ("PrivacyConsent", 0);
			PrivacyChangeState (false);
		} else
		{
			PlayerPrefs.SetInt ("PrivacyConsent", 1);
			PrivacyChangeState (true);
        }
	}

	public void OkClick ()
	{
		AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);
	}

	public void PrivacyPolicyClick ()
	{
		AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);
		Application.OpenURL (privacyPolicyLink);
    }
}
