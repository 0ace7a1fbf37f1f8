/*
 * Drives two cooldown rewards, a free wheel spin and a free gift, whose next-available times are
 * saved in PlayerPrefs as DateTime.ToBinary strings. Update, only in the MENU and GAMEOVER states,
 * shows a ready label or an hh:mm:ss countdown for each reward and switches the button animators
 * when readiness changes. A spin goes through ButtonFreeSpinClicked, TurnWheel, SpinIt, optionally
 * DoubleReward, then ClaimReward, which reads the resting angle in RewardPlayer and pays through
 * CoinReward and CollectCoinReward. The gift goes through ButtonFreeGiftClicked, GiftClicked, then
 * the Rewards and MagicPof coroutines, and ButtonDoubleCoinsGiftClicked adds one extra payout.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using ChartboostSDK;
using Heyzap;

/// <summary>
/// Selects which reward's PlayerPrefs key and interval fields a method uses.
/// </summary>
public enum Type {
    WHEEL,
    GIFT
}

public class RewardsManager : MonoBehaviour {

    public static RewardsManager Instance;

    [Header("Wheel Reward")]

    [Tooltip("Number of seconds between 2 rewards")]
    public int intervalSecondsWheel = 30;
    /// <summary>
    /// The three wheel interval fields form one TimeSpan in ResetNextRewardTime: 0 h, 1 m and 30 s
    /// give a 90-second wait.
    /// </summary>
    [Tooltip("Number of hours between 2 rewards")]
    public int intervalHoursWheel;
    [Tooltip("Number of minues between 2 rewards")]
    public int intervalMinutesWheel;

    [Header("Wheel Spinning Curve")]
    public AnimationCurve wheelSpinningCurve;

    /// <summary>
    /// Filled in TurnWheel; only its length is read, to size the 45-degree steps.
    /// </summary>
    private float[] wheelSectors;
    /// <summary>
    /// Resting z angle of the wheel after a spin, read by RewardPlayer.
    /// </summary>
    private float startAngle;

    /// <summary>
    /// Record whether each reward was ready on the last frame, so Update toggles the button
    /// animators only when readiness changes, not on every frame.
    /// </summary>
    private bool canCollectWheel;
    /// <summary>
    /// Set by ActivateDoubleReward; CollectCoinReward pays twice while it is true and then clears
    /// it.
    /// </summary>
    private bool doubleReward;

    private TimeSpan timeToReward;

    [Header("Wheel Size")]
    public float wheelSize = 0.5f;

    [Header("Wheel Objects")]
    public GameObject spinButton;
    public GameObject circle;
    public GameObject closeButton;
    public GameObject claimRewardButton;
    public GameObject doubleRewardButton;
    public GameObject wheel;
    public Text wheelRewardTimer;

    [Header("Wheel Tween Positions")]
    public Transform coinPosition;
    public Transform rewardIconStartPosition;
    public Transform rewardIcon2StartPosition;

    [Header("Animations")]
    public Animator buttonGiftAn;
    public Animator buttonSpinAn;

    [Header("Wheel Sectors")]
    public GameObject rewardIcon;
    public GameObject rewardIcon2;
    /// <summary>
    /// Eight amounts, one per 45-degree sector, indexed by RewardPlayer.
    /// </summary>
    public int[] coinRewards;

    [Header("Explosion")]
    public GameObject explosionPrefab;

    [Header("Gift Configure")]
    [Tooltip("Number of seconds between 2 gifts")]
    public int intervalSecondsGift = 30;
    [Tooltip("Number of hours between 2 gifts")]
    public int intervalHoursGift;
    [Tooltip("Number of minues between 2 gifts")]
    public int intervalMinutesGift;

    [Header("Gift Objects")]
    public Text giftRewardTimer;
    public GameObject giftButton;
    public Animator giftAnimator;
    public GameObject starsPof;
    public Text giftCoinText;
    public GameObject buttonDoubleGift;

    private bool canCollectGift;

    /// <summary>
    /// Zero or negative once the stored time has passed, which is exactly what CanGetReward tests.
    /// </summary>
    public TimeSpan TimeUntilWheel {
        get {
            return TimeNextWheel.Subtract (DateTime.Now);
        }
    }

    public DateTime TimeNextWheel {
        get {
            return GetNext (Type.WHEEL);
        }
    }

    public TimeSpan TimeUntilGift {
        get {
            return TimeNextGift.Subtract (DateTime.Now);
        }
    }

    public DateTime TimeNextGift {
        get {
            return GetNext (Type.GIFT);
        }
    }

    private void Awake () {

        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this)
            Destroy (gameObject);

        DontDestroyOnLoad (gameObject);
    }

    void Start () {
        // Shows the single gift amount; ButtonDoubleCoinsGiftClicked later replaces it with twice
        // that.
        giftCoinText.text = CoinManager.Instance.giftRewardCoins.ToString ();
    }

    void Update () {

        // Timers and buttons refresh only on the menu and game-over screens; during play and pause
        // they keep their last values.
        if (UIManager.Instance.gameState == GameState.MENU || UIManager.Instance.gameState == GameState.GAMEOVER) {

            //Wheel timers
            if (CanGetReward (Type.WHEEL)) {

                wheelRewardTimer.text = "Free Spin!";

                if (!canCollectWheel) {
                    canCollectWheel = true;
                    buttonSpinAn.enabled = true;
                }
            }
            else {
                timeToReward = TimeUntilWheel;
                // Only the Hours, Minutes and Seconds parts are shown, so 1 h 5 m 9 s reads
                // 01:05:09 and any whole days are left out.
                wheelRewardTimer.text = String.Format ("{0:00}:{1:00}:{2:00}", timeToReward.Hours, timeToReward.Minutes, timeToReward.Seconds);
                
                // While the reward is unavailable, the spin button is held at zero rotation on
                // every frame.
                spinButton.transform.eulerAngles = Vector3.zero;

                if (canCollectWheel) {
                    canCollectWheel = false;
                    buttonSpinAn.enabled = false;
                }
            }

            //Gift timers
            if (CanGetReward (Type.GIFT)) {

                giftRewardTimer.text = "Free Gift!";

                if (!canCollectGift) {
                    buttonGiftAn.enabled = true;
                    canCollectGift = true;
                }
            }
            else {
                timeToReward = TimeUntilGift;
                giftRewardTimer.text = String.Format ("{0:00}:{1:00}:{2:00}", timeToReward.Hours, timeToReward.Minutes, timeToReward.Seconds);

                giftButton.transform.eulerAngles = Vector3.zero;

                if (canCollectGift) {
                    buttonGiftAn.enabled = false;
                    canCollectGift = false;
                }
            }
        }
    }

    public void ResetNextRewardTime (Type type) {
        // The cooldown counts from now: with 0 h, 0 m and 30 s, the next reward comes 30 seconds
        // after this call.
        DateTime nextReward = type == Type.GIFT ? DateTime.Now.Add (new TimeSpan (intervalHoursGift, intervalMinutesGift, intervalSecondsGift)) : DateTime.Now.Add (new TimeSpan (intervalHoursWheel, intervalMinutesWheel, intervalSecondsWheel));
        StoreNextRewardTime (type, nextReward);
    }

    public bool CanGetReward (Type type) {
        // A reward is ready once its stored time is now or in the past.
        return type == Type.WHEEL ? (TimeUntilWheel <= TimeSpan.Zero) : (TimeUntilGift <= TimeSpan.Zero);
    }

    private void StoreNextRewardTime (Type type, DateTime time) {

        if (type == Type.WHEEL) {
            // ToBinary packs ticks and DateTimeKind into one long, so FromBinary in GetNext
            // restores the same time.
            PlayerPrefs.SetString ("NextLuckyWheelTime", time.ToBinary ().ToString ());
        }
        else {
            PlayerPrefs.SetString ("NextRewardTime", time.ToBinary ().ToString ());
        }

        // Saved immediately so the cooldown survives a quit.
        PlayerPrefs.Save ();
    }

    private DateTime GetNext (Type type) {

        if (type == Type.WHEEL) {
            string s = PlayerPrefs.GetString ("NextLuckyWheelTime", string.Empty);
            // With no stored value the next time is now, so on first launch, or after PlayerPrefs
            // are wiped, both rewards are ready.
            if (!String.IsNullOrEmpty (s)) {
                // A stored string that isn't a valid long makes Convert.ToInt64 throw.
                return DateTime.FromBinary (System.Convert.ToInt64 (s));
            }
            else {
                return DateTime.Now;
            }
        }
        else {
            string s = PlayerPrefs.GetString ("NextRewardTime", string.Empty);
            if (!String.IsNullOrEmpty (s)) {
                return DateTime.FromBinary (System.Convert.ToInt64 (s));
            }
            else {
                return DateTime.Now;
            }
        }
    }

    public void ButtonFreeSpinClicked () {

        AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);

        // The click sound plays even when the spin isn't ready; nothing else happens in that case.
        if (!CanGetReward (Type.WHEEL)) { return; }

        UIManager.Instance.FreeSpinState (true);

        spinButton.SetActive (true);
        closeButton.SetActive (true);
    }

    public void ButtonFreeGiftClicked () {
        
        AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);

        if (!CanGetReward (Type.GIFT)) { return; }

        UIManager.Instance.MenuGiftChangeState (true);
    }

    public void TurnWheel () {

        spinButton.SetActive (false);
        closeButton.SetActive (false);
        
        AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);
        AudioManager.Instance.PlayEffects (AudioManager.Instance.spin);

        wheelSectors = new float[8]{ 45f, 90f, 135f, 180f, 225f, 270f, 315f, 360f};

        // 1440 is four full turns; the extra is 45 times an int from Random.Range(0, 8), whose
        // upper bound is exclusive, so 0 to 315 degrees.
        StartCoroutine (SpinIt (4, 1440 + 360 / wheelSectors.Length * UnityEngine.Random.Range (0, wheelSectors.Length)));
    }

    IEnumerator SpinIt (float time, float maxAngle) {

        float timer = 0;
        // The turn is measured from the current z angle, so maxAngle becomes the remaining sweep.
        // The curve value at timer/time scales that sweep, and the minus sign makes the rotation
        // negative in z.
        float angle = circle.transform.eulerAngles.z;
        maxAngle -= angle;
        float newAngle = 0;

        // Each frame adds Time.deltaTime, and the loop exits before timer reaches time, so the
        // last pose uses the curve just short of its end.
        while (timer < time) {

            newAngle = -(maxAngle * wheelSpinningCurve.Evaluate (timer / time));
            circle.transform.eulerAngles = new Vector3 (0, 0, newAngle + angle);
            timer += Time.deltaTime;
            yield return 0;
        }

        // The angle is rounded to a whole degree and then read back. eulerAngles reports z from 0
        // to 360, so a final -90 comes back as 270, which RewardPlayer can match.
        circle.transform.eulerAngles = new Vector3 (0, 0, (float)Math.Round (newAngle + angle));
        startAngle = circle.transform.eulerAngles.z;

        closeButton.SetActive (false);

        AudioManager.Instance.PlayEffects (AudioManager.Instance.win);

        doubleRewardButton.SetActive (true);
        claimRewardButton.SetActive (true);

        rewardIcon.SetActive (true);
        rewardIcon.GetComponent<Animator> ().enabled = true;
    }

    public void DoubleReward () {
        doubleRewardButton.SetActive (false);
        ActivateDoubleReward ();
    }

    /// <summary>
    /// Also callable directly; unlike DoubleReward, it leaves doubleRewardButton as it is.
    /// </summary>
    public void ActivateDoubleReward () {

        // doubleReward is set right after this call, without reference to the ad's outcome.
        Chartboost.showInterstitial (CBLocation.Default);

        doubleReward = true;
        rewardIcon2.SetActive (true);
        rewardIcon2.GetComponent<Animator> ().enabled = true;
        AudioManager.Instance.PlayEffects (AudioManager.Instance.win);
    }

    public void ClaimReward () {

        rewardIcon.GetComponent<Animator> ().enabled = false;
        rewardIcon2.GetComponent<Animator> ().enabled = false;

        doubleRewardButton.SetActive (false);
        claimRewardButton.SetActive (false);
        closeButton.SetActive (false);

        RewardPlayer ();
        // The wheel cooldown restarts when the reward is claimed, not when the spin began.
        ResetNextRewardTime (Type.WHEEL);
    }

    public void RewardPlayer () {
        // The angle is rounded again because the z read back can sit slightly off a whole number,
        // for example 269.99997. An angle of 135 pays coinRewards[3], and any value not listed,
        // 315 included, falls through to coinRewards[7].
        switch ((int)Math.Round (startAngle)) {
            case 0:
                CoinReward (coinRewards [0]);
                break;

            case 45:
                CoinReward (coinRewards [1]);
                break;

            case 90:
                CoinReward (coinRewards [2]);
                break;

            case 135:
                CoinReward (coinRewards [3]);
                break;

            case 180:
                CoinReward (coinRewards [4]);
                break;

            case 225:
                CoinReward (coinRewards [5]);
                break;

            case 270:
                CoinReward (coinRewards [6]);
                break;

            default:
                CoinReward (coinRewards [7]);
                break;
        }
    }

    void CoinReward (int numberOfCoins) {

        // The icons fly to coinPosition over 0.5 s, the same delay CollectCoinReward waits before
        // paying, so the coins are added as the icons arrive.
        rewardIcon.gameObject.GetComponent<Lerper> ().LerpFromTo (rewardIcon.gameObject.transform.position, coinPosition.transform.position, 0.5f);

        if (doubleReward) {
            rewardIcon2.gameObject.GetComponent<Lerper> ().LerpFromTo (rewardIcon2.gameObject.transform.position, coinPosition.transform.position, 0.5f);
        }

        StartCoroutine (CollectCoinReward (numberOfCoins, 0.5f));
    }

    IEnumerator CollectCoinReward (int numberOfCoins, float delayTime) {

        yield return new WaitForSeconds (delayTime);
        CreateExplosion ();

        if (doubleReward) {
            // Example: a sector worth 50 pays 100 when doubled.
            CoinManager.Instance.AddCoins (2 * numberOfCoins);
        } else {
            CoinManager.Instance.AddCoins (numberOfCoins);
        }

        // Cleared so the next spin starts as a single payout.
        doubleReward = false;

        // The icons are reset and the wheel panel closed only after the payout.
        ResetRewardIcons ();
        UIManager.Instance.FreeSpinState (false);
    }

    void ResetRewardIcons () {

        rewardIcon.SetActive (false);
        rewardIcon2.SetActive (false);

        rewardIcon.gameObject.transform.localScale = new Vector3 (1, 1, 1);
        rewardIcon2.gameObject.transform.localScale = new Vector3 (1, 1, 1);

        // Both icons go back to their start positions with z set to 100.
        rewardIcon.transform.position = new Vector3 (rewardIconStartPosition.transform.position.x, rewardIconStartPosition.transform.position.y, 100);
        rewardIcon2.transform.position = new Vector3 (rewardIcon2StartPosition.transform.position.x, rewardIcon2StartPosition.transform.position.y, 100);
    }

    void CreateExplosion () {

        AudioManager.Instance.PlayEffects (AudioManager.Instance.explode);

        GameObject explosion = Instantiate (explosionPrefab, rewardIcon.transform.position, Quaternion.identity);
        explosion.transform.position = new Vector3 (rewardIcon.transform.position.x, rewardIcon.transform.position.y, 2);
        // The explosion object removes itself after 1 second.
        Destroy (explosion, 1f);
    }

    public void ResetGiftAnimation () {

        // Plays the closed-gift state only when the animator is active and enabled. The lines
        // after it reset the panel for its next opening: stars off, double button clickable, gift
        // button enabled and the single amount shown.
        if (giftAnimator.isActiveAndEnabled) {
            giftAnimator.Play ("Gift");
        }

        starsPof.SetActive (false);

        buttonDoubleGift.GetComponent<Button> ().interactable = true;
        giftButton.GetComponent<Button> ().enabled = true;
        giftCoinText.text = CoinManager.Instance.giftRewardCoins.ToString ();
    }

    public void GiftClicked () {
        
        giftAnimator.Play ("OpenGift");
        // Disabling the Button component blocks repeat taps while the gift opens;
        // ResetGiftAnimation turns it back on.
        giftButton.GetComponent<Button> ().enabled = false;
        
        // Rewards pays and restarts the gift cooldown after 1 s; MagicPof shows the stars at 0.7 s
        // and hides them 1 s later.
        StartCoroutine (Rewards ());
        StartCoroutine (MagicPof ());
    }

    IEnumerator MagicPof () {

        yield return new WaitForSeconds (0.7f);
        starsPof.SetActive (true);
        starsPof.GetComponent<ParticleSystem> ().Play ();
        AudioManager.Instance.PlayEffects (AudioManager.Instance.explode);

        yield return new WaitForSeconds (1f);
        starsPof.SetActive (false);
    }

    IEnumerator Rewards () {

        yield return new WaitForSeconds (1f);
        AudioManager.Instance.PlayEffects (AudioManager.Instance.addMoney);
        CoinManager.Instance.AddCoins (CoinManager.Instance.giftRewardCoins);
        ResetNextRewardTime (Type.GIFT);
    }


    public void ButtonDoubleCoinsGiftClicked () {
        
        // The ad is shown only if one is available; the extra coins are added either way.
        if (HZInterstitialAd.IsAvailable ()) {
            HZInterstitialAd.Show ();
        }

        AudioManager.Instance.PlayEffects (AudioManager.Instance.buttonClick);

        CoinManager.Instance.AddCoins (CoinManager.Instance.giftRewardCoins);
        AudioManager.Instance.PlayEffects (AudioManager.Instance.addMoney);

        // Disabling the button limits this to one extra payout per opening, until
        // ResetGiftAnimation re-enables it; with giftRewardCoins 50, the label reads 100.
        buttonDoubleGift.GetComponent<Button> ().interactable = false;
        giftCoinText.text = 2 * CoinManager.Instance.giftRewardCoins  + "";
    }
}
