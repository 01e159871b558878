/*
 * Handles the finish line. Start shows winGRP for saved levels 5, 11, 17 and 23, and winGRPLevel
 * for every other level. On the first qualifying "CoinTrigger" entry it releases the camera, plays
 * the matching celebration, reports completion to GameManager, and later freezes the car.
 */
using System.Collections;
using UnityEngine;

public class LevelCompleteScript : MonoBehaviour
{
    public static LevelCompleteScript instance;

    GameObject manager;
    CarController playerController;
    public int currentLevelID;
    /// <summary>
    /// Cleared in Awake and set once the finish is reached, so any later trigger entries do
    /// nothing.
    /// </summary>
    bool completelevel;
    public GameObject winGRP;
    public GameObject winGRPLevel;
    public Animator winAnim;
    public ParticleSystem confetti;
    public ParticleSystem candleFire;
    public ParticleSystem candleSmoke;
    public ParticleSystem cakeDestroy;
    public GameObject cake;
    public GameObject victoryFlag;

    [Header("LevelComplete")] public ParticleSystem levelEndConfetti;
    public GameObject levelCompleteFlag;
    public ParticleSystem levelEndColorfullConfetti;

    public bool CompleteLevel => completelevel;

    void Awake()
    {
        instance = this;
        completelevel = false;
    }

    void Start()
    {
        // OnTriggerEnter2D tests the same four level values; both lists must stay in step or the
        // group shown won't match the celebration played.
        if (PlayerPrefs.GetInt("SelectedLevel") == 5 ||
            PlayerPrefs.GetInt("SelectedLevel") == 11 ||
            PlayerPrefs.GetInt("SelectedLevel") == 17 ||
            PlayerPrefs.GetInt("SelectedLevel") == 23)
        {
            winGRP.SetActive(true);
            winGRPLevel.SetActive(false);
        }
        else
        {
            winGRP.SetActive(false);
            winGRPLevel.SetActive(true);
        }
    }

    IEnumerator OnTriggerEnter2D(Collider2D other)
    {
        // The trigger callback runs as a coroutine and waits until the end of the frame before
        // checking death state and the completion flag.
        yield return new WaitForEndOfFrame();
        if (other.gameObject.CompareTag("CoinTrigger") && !GameManager.instance.isDead && !completelevel)
        {
            Camera.main.GetComponent<SmoothFollow2D>().ReleaseCam();

            if (PlayerPrefs.GetInt("SelectedLevel") == 5 ||
                PlayerPrefs.GetInt("SelectedLevel") == 11 ||
                PlayerPrefs.GetInt("SelectedLevel") == 17 ||
                PlayerPrefs.GetInt("SelectedLevel") == 23)
            {
                StartCoroutine(SetThemeWinningMoment());
            }
            else
            {
                StartCoroutine(SetLevelWinningMoment());
            }


            completelevel = true;
            GameManager.instance.LevelCompleteScore(currentLevelID);

            GameManager.instance.nextLevelNum += 1;
            GameManager.instance.LevelComplete();

            // Assumes the trigger collider sits two levels below the car root (collider, body,
            // root); every Rigidbody2D under that root is collected.
            Transform body = other.transform.parent;
            Transform root = body.parent;
            Rigidbody2D[] carRigids = root.GetComponentsInChildren<Rigidbody2D>();
            GameManager.UA_LevelEnd();

            // The car keeps simulating for two seconds after completion; then every collected body
            // is made Static, which stops it.
            yield return new WaitForSeconds(2f);

            for (int a = 0; a < carRigids.Length; a++)
            {
                carRigids[a].bodyType = RigidbodyType2D.Static;
            }
        }
    }

    IEnumerator SetThemeWinningMoment()
    {
        // Sequence: smoke at 0 s, win animation at 1 s, cake burst at 1.5 s, confetti at 1.75 s.
        yield return new WaitForSeconds(0f);
        victoryFlag.SetActive(false);
        candleFire.gameObject.SetActive(false);
        candleSmoke.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        winAnim.SetBool("COME", true);
        yield return new WaitForSeconds(0.5f);
        candleSmoke.gameObject.SetActive(false);
        cakeDestroy.gameObject.SetActive(true);
        cake.SetActive(false);
        yield return new WaitForSeconds(0.25f);
        confetti.gameObject.SetActive(true);
    }

    IEnumerator SetLevelWinningMoment()
    {
        yield return new WaitForSeconds(0f);
        levelCompleteFlag.SetActive(false);
        levelEndConfetti.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        levelEndColorfullConfetti.gameObject.SetActive(true);
    }
}
