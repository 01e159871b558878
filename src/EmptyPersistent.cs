/*
 * Runs a loading-screen canvas that asynchronously loads the scene named "Level" plus the saved
 * SelectedLevel index, for example 3 gives "Level3", while filling a progress slider. Awake starts
 * a load at once. Load, Retry and LoadGame start further loads with different delays and bar
 * behaviour. Unload hides the canvas after half a second, and ResetLoading leaves it enabled but
 * fully transparent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EmptyPersistent : MonoBehaviour
{
    public static bool justLoadedGame = false;
    CanvasGroup loading;
    public static EmptyPersistent instance = null;
    bool checkCanvasSize = false;
    [SerializeField]
    private Slider progress = null;

    private void Awake()
    {
        loading = GetComponent<CanvasGroup>();
        StartCoroutine(LoadAfterWait("Level" + PlayerPrefs.GetInt("SelectedLevel").ToString()));
    }

    public void Unload()
    {
        StartCoroutine(UnloadLoadingScene());
    }

    public void Load()
    {
        loading.alpha = 1;
        checkCanvasSize = true;
        StartCoroutine(LoadAfterWait("Level" + PlayerPrefs.GetInt("SelectedLevel").ToString()));
    }

    public void ResetLoading()
    {
        // Alpha 0 hides the screen while keeping the Canvas enabled, ready for the next Load or
        // Retry.
        loading.alpha = 0;
        gameObject.GetComponent<Canvas>().enabled = true;
    }

    public void Retry()
    {
        loading.alpha = 1;
        gameObject.GetComponent<Canvas>().enabled = true;
        StartCoroutine(ReloadScene("Level" + PlayerPrefs.GetInt("SelectedLevel").ToString()));
    }

    IEnumerator UnloadLoadingScene()
    {
        yield return new WaitForSeconds(0.5f);
        // Only the Canvas component is disabled, not the GameObject, so this MonoBehaviour and its
        // coroutines stay alive.
        gameObject.GetComponent<Canvas>().enabled = false;
    }

    IEnumerator LoadAfterWait(string levelName)
    {
        progress.gameObject.SetActive(false);
        // The bar stays hidden through the one-second wait and only appears once loading begins.
        yield return new WaitForSeconds(1f);
        progress.gameObject.SetActive(true);
        progress.value = 0;

        var operation = SceneManager.LoadSceneAsync(levelName);

        while (!operation.isDone)
        {
            // The bar shows the loader's real progress, which runs from 0 to 1 and is sampled once
            // per frame.
            progress.value = operation.progress;

            yield return null;
        }
    }

    IEnumerator ReloadScene(string levelName)
    {
        // Unlike LoadAfterWait, the bar is visible during the one-second wait.
        progress.value = 0;
        progress.gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);

        var operation = SceneManager.LoadSceneAsync(levelName);

        while (!operation.isDone)
        {
            // The bar eases toward full instead of tracking real progress, closing 1.5% of the
            // remaining gap each frame. From 0 it reaches about 0.5 after 46 frames, so its speed
            // depends on frame rate.
            progress.value = Mathf.Lerp(progress.value, 1f, 0.015f);
            yield return null;
        }
    }

    IEnumerator LoadSceneContinue()
    {
        progress.gameObject.SetActive(true);
        progress.value = 0;

        // There is no initial wait, so loading starts in the same frame that LoadGame is called.
        var operation = SceneManager.LoadSceneAsync("Level"+PlayerPrefs.GetInt("SelectedLevel").ToString());

        while (!operation.isDone)
        {
            progress.value = operation.progress;

            yield return null;
        }
    }

    public void LoadGame()
    {
        StartCoroutine(LoadSceneContinue());
    }

}
