/*
 * Runs one play session. At startup it fixes spawn bounds from the main camera, turns off 2D
 * gravity and spawns the selected ball. NewGame then resets the UI, ink and line, starts timed
 * coroutines that place obstacles, coins and an ink filler at random spots clear of the ball and
 * of the last object of each kind, and launches the ball downward. PreGameover ends a run: it
 * stops those coroutines, clears tagged objects, and then either offers a paid continue with a
 * three-second countdown or goes straight to the game-over menu. Stop, which NewGame also calls,
 * cancels every coroutine this component started, the countdown included.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Shared instance set by the first GameManager to wake; later copies destroy themselves in
    /// Awake.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// When ticked in the Inspector, every saved PlayerPrefs key is wiped in Awake before anything
    /// reads it.
    /// </summary>
    public bool resetPlayerPrefsOnStart;

    [Header("Prefabs")]
    public GameObject[] ballPrefabs;
    public GameObject[] fillPrefabs;
    public GameObject[] obstaclePrefabs;
    public Image clockSand;
    public GameObject[] spikes;

    [Header("Settings")]
    public float minObstacleSize = 0.2f;
    public float maxObstacleSize = 0.5f;

    /// <summary>
    /// Seconds between spawn attempts once the first delay has passed (1 s for obstacles, 2 s for
    /// coins, both set in NewGame).
    /// </summary>
    public float obstacleSpawnDelay = 4f;
    public float coinSpawnDelay = 5f;

    /// <summary>
    /// Left screen edge in world units, which is negative, and the bottom edge when the camera
    /// aspect matches the screen ratio; negating them gives the right and top edges.
    /// </summary>
    private float spawnCoordX;
    private float spawnCoordY;
    
    /// <summary>
    /// Last placement of each kind, checked by RandomPosition. They start at (0,0), so until
    /// something of that kind spawns, new objects also keep more than 1 unit from the origin.
    /// </summary>
    private Vector2 lastCoinPos;
    private Vector2 lastObstaclePos;
    private Vector2 lastFillerPos;

    private GameObject ball;
    /// <summary>
    /// Holds the outgoing ball only while ChangeBall runs.
    /// </summary>
    private GameObject tmpBall;

    private void Awake () {

        if (resetPlayerPrefsOnStart) {
            PlayerPrefs.DeleteAll();
        }

        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this)
            Destroy (gameObject);

        // Keeps this manager alive across scene loads.
        DontDestroyOnLoad (gameObject);

        // Defaults the ball choice to index 0 so SpawnBall and ChangeBall have a key to read.
        if (!PlayerPrefs.HasKey ("SelectedBall")) {
            PlayerPrefs.SetInt("SelectedBall", 0);
        }
        
        // Example: orthographicSize 10 and aspect 0.5625 give spawnCoordX -5.625, and dividing by
        // the same screen ratio gives spawnCoordY -10.
        spawnCoordX = -Camera.main.orthographicSize * Camera.main.aspect;
        spawnCoordY = spawnCoordX / ((float)Screen.width / (float)Screen.height);

        // With gravity at zero, 2D bodies don't fall on their own; NewGame sets it to zero again.
        Physics2D.gravity = new Vector2(0, 0);
    }

	private void Start () {
        // Spikes stay off in the menu until NewGame turns them on; PreGameover turns them off
        // again.
        SpawnBall ();
        SpikesChangeState (false);
    }

    public void SpikesChangeState (bool state) {
        for (int i = 0; i < spikes.Length; i++) {
            spikes[i].SetActive(state);
        }
    }

    public void NewGame (bool continuePlaying) {

        // Cancels coroutines left from the last run, including PreGameover's countdown, which
        // would otherwise open the game-over menu during the new run.
        Stop ();

        // A fresh game zeroes the score; a continue keeps the score and only moves the ball back
        // to its start area.
        if (!continuePlaying) {
            ScoreManager.Instance.ResetCurrentScore ();
        }
        else {
            ResetBallPosition ();
        }
        
        UIManager.Instance.MenuGameoverChangeState (false);
        UIManager.Instance.MenuPreGameoverChangeState (false);

        UIManager.Instance.FreeSpinState (false);
        UIManager.Instance.shopButton.interactable = false;

        ShowPlayer ();
        DrawController.Instance.CreateLine ();

        Physics2D.gravity = new Vector2 (0, 0);

        UIManager.Instance.ScoreLabelChangeState (true);

        // The spawn coroutines wait 1 s and 2 s before they first check gameState, so the PLAYING
        // state set at the end of this method is already in place when they test it.
        SpawnInkFiller ();
        StartCoroutine (SpawnObstacles (1f, obstacleSpawnDelay));
        StartCoroutine (SpawnCoins (2f, coinSpawnDelay));

        SpikesChangeState (true);

        // Launches the ball straight down at its maxVelocity.
        ball.GetComponent<Ball> ().MoveBall (new Vector2 (0, -ball.GetComponent<Ball> ().maxVelocity));
        UIManager.Instance.GameplayUIChangeState (true);
        
        UIManager.Instance.MenuMainChangeState (false);
        InkManager.Instance.ResetInk ();
        UIManager.Instance.gameState = GameState.PLAYING;
    }
    
    public void Stop () {
        
        // Stops only coroutines started on this component: the two spawners and the countdown.
        StopAllCoroutines ();

    }

    private void SpawnBall () {
        
        ball = Instantiate(ballPrefabs[PlayerPrefs.GetInt ("SelectedBall")]);
        // Example with spawnCoordX -5.625 and spawnCoordY -10: x is drawn from -2.625 to 2.625 and
        // y is 7, three units below the top.
        ball.transform.position = new Vector2(Random.Range(spawnCoordX + 3, -spawnCoordX - 3), -(spawnCoordY + 3));

    }

    public void ResetBallPosition () {
        ball.transform.position = new Vector2 (Random.Range (spawnCoordX + 3, -spawnCoordX - 3), -(spawnCoordY + 3));
    }

    public void SpawnInkFiller () {
        GameObject inkFiller = Instantiate (fillPrefabs [ThemeManager.Instance.SelectedTheme ()]);
        // The same band is used for obstacles and coins: x stays 0.65 units inside each side edge,
        // and y runs from -(spawnCoordY + 11) to -(spawnCoordY + 3), which is -1 to 7 when
        // spawnCoordY is -10. The result is stored first so later placements keep clear of it.
        lastFillerPos = RandomPosition (spawnCoordX + 0.65f, -spawnCoordX - 0.65f, -(spawnCoordY + 11), -(spawnCoordY + 3));
        inkFiller.transform.position = lastFillerPos;
        // Integer Random.Range excludes its upper bound, so the tilt is -45 to 44 degrees.
        inkFiller.transform.Rotate (new Vector3 (0, 0, Random.Range (-45, 45)));
    }

    /// <summary>
    /// Draws positions until one passes all four distance checks at once.
    /// </summary>
    private Vector2 RandomPosition (float minX, float maxX, float minY, float maxY) {

        bool posOk1 = false;
        bool posOk2 = false;
        bool posOk3 = false;
        bool posOk4 = false;

        Vector2 pos = new Vector2(0, 0);

        // Redraws until one point clears the ball by more than 4 units and the last coin, filler
        // and obstacle by more than 1 unit each. Only the newest object of each kind is checked,
        // so older ones can still be overlapped.
        while (!posOk1 || !posOk2 || !posOk3 || !posOk4) {

            pos = new Vector2 (Random.Range (minX, maxX), Random.Range (minY, maxY));
            
            // Keeps new objects more than 4 units from the ball.
            posOk1 = Mathf.Abs (Vector2.Distance (pos, new Vector2 (ball.transform.position.x, ball.transform.position.y))) > 4;
            posOk2 = Mathf.Abs (Vector2.Distance (pos, lastCoinPos)) > 1;
            posOk3 = Mathf.Abs (Vector2.Distance (pos, lastFillerPos)) > 1;
            posOk4 = Mathf.Abs (Vector2.Distance (pos, lastObstaclePos)) > 1;
        }

        return pos;
    }

    public void HidePlayer () {

        // The ball stays in the scene but inactive; ShowPlayer reactivates the same object.
        ball.SetActive (false);
        ball.GetComponent<Ball> ().StopBall ();
    }

    public void ShowPlayer () {
        ball.SetActive (true);
    }
    
    public void ChangeBall () {
        
        // The new ball is created before the old one is destroyed, so the ball field never refers
        // to the removed object; Destroy takes effect at the end of the frame.
        tmpBall = ball;
        ball = Instantiate (ballPrefabs [PlayerPrefs.GetInt ("SelectedBall")]);
        ball.transform.position = new Vector2 (Random.Range (spawnCoordX + 3, -spawnCoordX - 3), -(spawnCoordY + 3));
        Destroy (tmpBall);
    }

    public void PreGameover () {
        
        // The ball is stopped and hidden, then moved back to its start area so a continue resumes
        // from there.
        ball.GetComponent<Ball> ().StopBall ();
        StopAllCoroutines ();
        SpikesChangeState (false);
        HidePlayer ();
        // Coins are not in this list, because pooled coins go back to the pool on their own timer
        // in ObjectPooler.
        ClearScene (new string[] { "Fill", "Obstacle", "Line" });
        ResetBallPosition ();

        // A continue is offered only when coins cover continuePlayPrice; otherwise the game-over
        // menu opens at once.
        if (CoinManager.Instance.coins >= CoinManager.Instance.continuePlayPrice) {
            UIManager.Instance.gameState = GameState.PREGAMEOVER;
            UIManager.Instance.MenuPreGameoverChangeState (true);
            UIManager.Instance.buttonContinue.SetActive (CoinManager.Instance.coins >= CoinManager.Instance.continuePlayPrice);
            // If NewGame runs within the 3 seconds, its Stop cancels this countdown before it
            // reaches ShowGameoverMenu.
            StartCoroutine (CountBeforeClose (3));
        }
        else {
            UIManager.Instance.ShowGameoverMenu ();
        }
    }

    public void ClearScene (params string[] objectTags) {

        for (int t = 0; t < objectTags.Length; t++) {
            FindAndDestroyAllObjectsWithTag (objectTags[t]);
        }
    }

    private void FindAndDestroyAllObjectsWithTag (string objectTag) {

        GameObject[] objects = GameObject.FindGameObjectsWithTag (objectTag);

        for (int i = 0; i < objects.Length; i++) {
            Destroy (objects[i]);
        }
    }

    IEnumerator CountBeforeClose (float time) {

        clockSand.fillAmount = 1;
        float elapsedTime = 0;

        while (elapsedTime < time) {

            // Drains the sand from full to empty: with time 3 and 1.5 s elapsed, fillAmount is
            // 0.5.
            clockSand.fillAmount = Mathf.Lerp (1, 0, elapsedTime / time);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame ();
        }

        UIManager.Instance.ShowGameoverMenu ();
    }

    IEnumerator SpawnObstacles (float delay, float timeBetween) {

        yield return new WaitForSeconds (delay);

        // The loop keeps running while PAUSED, but SpawnObstacle places nothing unless the state
        // is PLAYING, so a pause skips spawns; any other state ends the coroutine.
        while (UIManager.Instance.gameState == GameState.PLAYING || UIManager.Instance.gameState == GameState.PAUSED) {
            SpawnObstacle ();
            yield return new WaitForSeconds (timeBetween);
        }
    }

    public void SpawnObstacle () {

        if (UIManager.Instance.gameState == GameState.PLAYING) {

            float objSize = Random.Range (minObstacleSize, maxObstacleSize);

            GameObject obstacle = Instantiate (obstaclePrefabs[ThemeManager.Instance.SelectedTheme()]);
            lastObstaclePos = RandomPosition (spawnCoordX + 0.65f, -spawnCoordX - 0.65f, -(spawnCoordY + 11), -(spawnCoordY + 3));
            obstacle.transform.position = lastObstaclePos;
            // ShowObstacle receives the uniform scale chosen above.
            obstacle.GetComponent<Obstacle> ().ShowObstacle (new Vector3 (objSize, objSize, 1));

            // Integer Random.Range excludes 359, so rotations run from 0 to 358 degrees.
            obstacle.transform.Rotate(new Vector3(0, 0, Random.Range(0, 359)));
        }
    }

    IEnumerator SpawnCoins (float delay, float timeBetween) {

        yield return new WaitForSeconds (delay);

        // Same PLAYING/PAUSED rule as SpawnObstacles.
        while (UIManager.Instance.gameState == GameState.PLAYING || UIManager.Instance.gameState == GameState.PAUSED) {
            SpawnCoin ();
            yield return new WaitForSeconds (timeBetween);
        }
    }

    public void SpawnCoin () {
        
        if (UIManager.Instance.gameState == GameState.PLAYING) {

            // The position is saved before CreateCoins so later placements keep clear of this
            // coin.
            lastCoinPos = RandomPosition (spawnCoordX + 0.65f, -spawnCoordX - 0.65f, -(spawnCoordY + 11), -(spawnCoordY + 3));
            ObjectPooler.Instance.CreateCoins (lastCoinPos);
        }
    }
}
