/*
 * Keeps two fixed ring pools, one of hit effects and one of coin groups, built in Start at
 * poolPosition. CreateEffect and CreateCoins move the next slot to the given spot, start it, and
 * schedule MoveBack to park it again. Indices wrap around, so with hitEffectsSize 5 the sixth
 * effect reuses slot 0, and with coinObjectsSize 10 the eleventh coin group reuses slot 0.
 */
using System.Collections;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {

    public static ObjectPooler Instance;

    public GameObject hitPrefab;
    public GameObject[] coinPrefabs;

    private GameObject[] coinObjects;
    private GameObject[] hitEffects;

    private int currentEffectObj = 0;
    private int currentCoinObj = 0;

    public int hitEffectsSize = 5;
    public int coinObjectsSize = 10;

    /// <summary>
    /// Parking spot for idle pooled objects.
    /// </summary>
    readonly private Vector2 poolPosition = new Vector2 (-15, -15);

    private void Awake () {

        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy (gameObject);
        }

        DontDestroyOnLoad (gameObject);
    }

    void Start () {

        hitEffects = new GameObject[hitEffectsSize];

        for (int i = 0; i < hitEffectsSize; i++) {
            hitEffects [i] = Instantiate (hitPrefab, poolPosition, Quaternion.identity);
        }

        coinObjects = new GameObject[coinObjectsSize];

        for (int i = 0; i < coinObjectsSize; i++) {
            // Each coin slot is a random pick from coinPrefabs and stays that prefab for the
            // pool's lifetime.
            coinObjects [i] = Instantiate (coinPrefabs [Random.Range (0, coinPrefabs.Length)], poolPosition, Quaternion.identity);
        }
    }
    
    public void CreateEffect (Vector3 pos) {

        hitEffects[currentEffectObj].transform.position = pos;
        hitEffects [currentEffectObj].GetComponent<ParticleSystem> ().Play ();
        // The effect is parked again 0.4 s after it starts playing.
        StartCoroutine(MoveBack (0.4f, hitEffects [currentEffectObj]));

        currentEffectObj++;
        if (currentEffectObj >= hitEffectsSize) {
            currentEffectObj = 0;
        }
    }

    public void CreateCoins (Vector3 pos) {

        coinObjects [currentCoinObj].transform.position = pos;

        foreach (Transform child in coinObjects [currentCoinObj].transform) {
            // Every child of the slot must carry a Coin. Each child is enabled for 3 seconds, and
            // the group is parked after 4.
            child.GetComponent<Coin> ().EnableCoin (3f);
        }

        StartCoroutine (MoveBack (4f, coinObjects [currentCoinObj]));

        currentCoinObj++;
        if (currentCoinObj >= coinObjectsSize) {
            currentCoinObj = 0;
        }
    }

    IEnumerator MoveBack (float delay, GameObject go) {
        yield return new WaitForSeconds (delay);
        go.transform.position = poolPosition;
    }
}
