/*
 * Keeps the running score in memory and the best score in PlayerPrefs under BestScore. UpdateScore
 * adds points and shows them, and UpdateScoreTexts fills the result labels, raising the best score
 * when it has been beaten.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public TextMesh scoreLabel;
    public Text bestScoreText;
    public Text currentScoreText;
    int currentScore;
    public int bestScore;

    public static ScoreManager Instance { get; set; }

    private void Awake () {

        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this)
            Destroy (gameObject);

        DontDestroyOnLoad (gameObject);
    }

    void Start () {
        
        currentScore = 0;
        scoreLabel.text = currentScore.ToString ();
        // Read once here; only UpdateScoreTexts writes it back.
        bestScore = PlayerPrefs.GetInt ("BestScore", 0);
    }

    public void UpdateScore (int i) {
        currentScore += i;
        // The running total is also saved under score on every change.
        PlayerPrefs.SetInt ("score", currentScore);
        scoreLabel.text = currentScore.ToString ();
    }

    /// <summary>
    /// Call this before UpdateScoreTexts, which raises bestScore to currentScore and would make
    /// this return false.
    /// </summary>
    public bool HasNewHighScore () {
        return (currentScore > bestScore) ? true : false;
    }

    public void ResetCurrentScore () {
        currentScore = 0;
        scoreLabel.text = currentScore.ToString ();
    }

    public void UpdateScoreTexts () {
        
        if (currentScore > bestScore) {
            bestScore = currentScore;
            PlayerPrefs.SetInt ("BestScore", bestScore);
        }

        currentScoreText.text = currentScore.ToString ();
        bestScoreText.text = bestScore.ToString ();
    }
}
