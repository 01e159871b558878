/*
 * Keeps one loading-screen object alive across scene changes and loads levels by scene name, built
 * as "Level" plus the SelectedLevel preference. LoadASync can start a background load that is held
 * back from activating, with ShowLoading copying its progress into the slider. Load then releases
 * that held load, or calls LoadFresh when a different level is selected. Retry, LoadGame and
 * LoadFresh start coroutines that load a scene right away and feed the slider. AsyncTheme records
 * which level is held (-1 for none), and the asyncWait counters stop a level index from being
 * requested twice until Load clears them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Persistent : MonoBehaviour {

	//Loading Circle
	public bool justLoadedGame = false;
	/// <summary>
	/// Taken from this same object in Awake; its alpha is what shows or hides the loading screen.
	/// </summary>
	CanvasGroup loading;
	bool checkCanvasSize;

	[SerializeField] Slider progress;

	/// <summary>
	/// The load started by LoadASync (or LoadASyncWait); Load only touches it while AsyncTheme is
	/// not -1.
	/// </summary>
	AsyncOperation asyncWait;

	public static Persistent instance = null;
	/// <summary>
	/// Level number whose load is being held, or -1 when none is.
	/// </summary>
	int AsyncTheme = -1;

	/// <summary>
	/// One flag per level index, asyncWaitN standing for level N-1; it becomes 1 once LoadASync has
	/// requested that level and returns to 0 only in Load.
	/// </summary>
	int asyncWait1 = 0;
	int asyncWait2 = 0;
	int asyncWait3 = 0;
	int asyncWait4 = 0;
	int asyncWait5 = 0;
	int asyncWait6 = 0;
	int asyncWait7 = 0;
	int asyncWait8 = 0;
	int asyncWait9 = 0;
	int asyncWait10 = 0;
	int asyncWait11 = 0;
	int asyncWait12 = 0;
	int asyncWait13 = 0;
	int asyncWait14 = 0;
	int asyncWait15 = 0;
	int asyncWait16 = 0;
	int asyncWait17 = 0;
	int asyncWait18 = 0;
	int asyncWait19 = 0;
	int asyncWait20 = 0;

	int asyncWait21 = 0;
	int asyncWait22 = 0;
	int asyncWait23 = 0;
	int asyncWait24 = 0;

	/// <summary>
	/// The first instance becomes the shared one, survives scene loads and keeps the screen awake;
	/// any later instance destroys itself, so only one loading screen exists.
	/// </summary>
	void Awake() {
		// Manual Mono Singleton
		loading = GetComponent<CanvasGroup>();
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		else {
			justLoadedGame = false;
			Destroy (gameObject);
		}
	}

	public void Unload() {
		// Hide loading screen
		StartCoroutine( UnloadLoadingScene());
	}

	public void Load() {
		// Re-use LoadingScreen (Only for switching an scene to another)
		loading.alpha = 1.0f;
		justLoadedGame = false;

		// A held preload is released even when another level is selected, as it would stall every
		// later load; LoadFresh below loads the selected level when it is not the preloaded one.
		bool preloaded = AsyncTheme == PlayerPrefs.GetInt("SelectedLevel");
		// Allowing activation lets the held load finish and switch scenes; the -1 guard keeps
		// asyncWait from being used when no load is held.
		if (AsyncTheme != -1) {
			asyncWait.allowSceneActivation = true;
		}
		AsyncTheme = -1;

		// Clearing every flag lets the next LoadASync request any level again.
		asyncWait1	= 0;
		asyncWait2	= 0;
		asyncWait3	= 0;
		asyncWait4	= 0;
		asyncWait5	= 0;
		asyncWait6	= 0;
		asyncWait7	= 0;
		asyncWait8	= 0;
		asyncWait9	= 0;
		asyncWait10 = 0;
		asyncWait11 = 0;
		asyncWait12 = 0;
		asyncWait13 = 0;
		asyncWait14 = 0;
		asyncWait15 = 0;
		asyncWait16 = 0;
		asyncWait17 = 0;
		asyncWait18 = 0;
		asyncWait19 = 0;
		asyncWait20 = 0;
		asyncWait21 = 0;
		asyncWait22 = 0;
		asyncWait23 = 0;
		asyncWait24 = 0;

		// Example: level 3 held and 3 selected, so the held load activates and nothing else
		// starts; with 5 selected, level 3 is released and LoadFresh also loads "Level5".
		if (!preloaded) LoadFresh ();
	}


	public void LoadFresh() {
		StartCoroutine (LoadAfterWait ("Level" + PlayerPrefs.GetInt ("SelectedLevel")));
	}

	public void LoadASync() {
		// Load levels Async
		justLoadedGame = false;
		int levelTemp = PlayerPrefs.GetInt("SelectedLevel");
		justLoadedGame = false;
		// Entered when nothing is held or a different level is selected; reselecting the held
		// level does nothing.
		if (AsyncTheme != levelTemp || AsyncTheme == -1) {
			bool asyncValid = false;
			// Only levels 0 to 23 map to a flag; any other number leaves asyncValid false, so no
			// load starts.
			if(levelTemp == 0) {
				if (asyncWait1 == 0) {
					asyncWait1 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 1) {
				if (asyncWait2 == 0) {
					asyncWait2 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 2) {
				if (asyncWait3 == 0) {
					asyncWait3 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 3) {
				if (asyncWait4 == 0) {
					asyncWait4 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 4) {
				if (asyncWait5 == 0) {
					asyncWait5 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 5) {
				if (asyncWait6 == 0) {
					asyncWait6 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 6) {
				if (asyncWait7 == 0) {
					asyncWait7 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 7) {
				if (asyncWait8 == 0) {
					asyncWait8 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 8) {
				if (asyncWait9 == 0) {
					asyncWait9 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 9) {
				if (asyncWait10 == 0) {
					asyncWait10 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 10) {
				if (asyncWait11 == 0) {
					asyncWait11 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 11) {
				if (asyncWait12 == 0) {
					asyncWait12 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 12) {
				if (asyncWait13 == 0) {
					asyncWait13 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 13) {
				if (asyncWait14 == 0) {
					asyncWait14 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 14) {
				if (asyncWait15 == 0) {
					asyncWait15 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 15) {
				if (asyncWait16 == 0) {
					asyncWait16 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 16) {
				if (asyncWait17 == 0) {
					asyncWait17 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 17) {
				if (asyncWait18 == 0) {
					asyncWait18 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 18) {
				if (asyncWait19 == 0) {
					asyncWait19 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 19) {
				if (asyncWait20 == 0) {
					asyncWait20 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 20) {
				if (asyncWait21 == 0) {
					asyncWait21 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 21) {
				if (asyncWait22 == 0) {
					asyncWait22 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 22) {
				if (asyncWait23 == 0) {
					asyncWait23 = 1;
					asyncValid = true;
				}
			}else if(levelTemp == 23) {
				if (asyncWait24 == 0) {
					asyncWait24 = 1;
					asyncValid = true;
				}
			}

			// A new load starts only when nothing was preloaded before (theme -1) or the same
			// level is selected; picking a different level after a preload starts nothing and
			// keeps the preloaded level's theme.
			if( asyncValid == true && !(AsyncTheme != levelTemp && AsyncTheme != -1)){
				AsyncTheme = levelTemp;
				asyncWait = SceneManager.LoadSceneAsync("Level" + levelTemp);
				// Held loads run in the background but do not switch scenes until Load sets this
				// back to true.
				asyncWait.allowSceneActivation = false;
				// Polling starts 0.1 s later and repeats every 0.1 s inside ShowLoading.
				Invoke( "ShowLoading", 0.1f);
			}
		}
	}

	/// <summary>
	/// A load whose activation is held stops its progress at 0.9, so polling ends there instead of
	/// waiting for 1.
	/// </summary>
	void ShowLoading() {
		progress.value = asyncWait.progress;
		if (progress.value >= 0.9f) {
			return;
		}
		Invoke ("ShowLoading", 0.1f);
	}

	//Conventional Load (Legacy)
	public void LoadASync_old() {
		// Load levels Async
		justLoadedGame = false;
		// The old path loads a different level right away through LoadAfterWait and holds the load
		// only otherwise; AsyncTheme is then set to the selected level either way.
		if (AsyncTheme != PlayerPrefs.GetInt("SelectedLevel") || AsyncTheme == -1) {
			if (AsyncTheme != PlayerPrefs.GetInt("SelectedLevel") && AsyncTheme != -1) {
				StartCoroutine( LoadAfterWait("Level" + PlayerPrefs.GetInt("SelectedLevel")));
			}else{
				asyncWait = SceneManager.LoadSceneAsync("Level" + PlayerPrefs.GetInt("SelectedLevel"));
				asyncWait.allowSceneActivation = false;
			}
		}
		AsyncTheme = PlayerPrefs.GetInt("SelectedLevel");
	}

	IEnumerator LoadASyncWait(string levelName) {
		// Load Level async with Progress bar
		asyncWait = SceneManager.LoadSceneAsync( levelName);
		asyncWait.allowSceneActivation = false;

		// isDone stays false while activation is held, so this loop keeps updating the slider
		// until allowSceneActivation is set.
		while (asyncWait.isDone == false) {
			progress.value = asyncWait.progress;
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Leaves the canvas enabled but fully transparent.
	/// </summary>
	public void ResetLoading() {
		//Hard Transition calling
		loading.alpha = 0.0f;
		gameObject.GetComponent<Canvas>().enabled = true;
	}

	public void Retry() {
		loading.alpha = 1.0f;
		gameObject.GetComponent<Canvas>().enabled = true;
		// Restores normal time in case the level had slowed or stopped it, so the reload and the
		// new scene run at full speed.
		Time.timeScale = 1.0f;
		StartCoroutine( ReloadScene("Level" + PlayerPrefs.GetInt("SelectedLevel").ToString()));
		Debug.Log("Retry ()");
	}
	// ************************ //
	//		    Coroutines		//
	// ************************ //
	IEnumerator UnloadLoadingScene() {
		// A zero-second wait still defers the hide to a later frame.
		yield return new WaitForSeconds(0.0f);
		gameObject.GetComponent<Canvas>().enabled = false;
		justLoadedGame = true;
	}
 
	/// <summary>
	/// Activation is not held here, so the scene switches as soon as it has loaded; the slider
	/// shows the real progress.
	/// </summary>
	IEnumerator LoadAfterWait(string levelName) {
		// LOAD TRANSITION
		progress.gameObject.SetActive( true);
		progress.value = 0.0f;
		AsyncOperation async = SceneManager.LoadSceneAsync (levelName);

		while (!async.isDone) {
			progress.value = async.progress;
			yield return null;
		}
	}

	IEnumerator ReloadScene(string levelName) {
		// Will load Current Level
		progress.value = 0.0f;
		progress.gameObject.SetActive(true);
		yield return new WaitForSeconds (0.0f);

		AsyncOperation async = SceneManager.LoadSceneAsync( levelName);

		while (!async.isDone) {
			// Eases the slider 1.5% of the remaining gap each frame instead of showing real
			// progress: from 0 it reads 0.015, then about 0.0298.
			progress.value = Mathf.Lerp( progress.value, 1.0f, 0.015f);
			yield return null;
		}
	}

	/// <summary>
	/// Started by LoadGame; loads the selected level immediately with a real-progress slider.
	/// </summary>
	IEnumerator LoadSceneContinue() {
		// Continue to Last played Level
		progress.gameObject.SetActive(true);
		progress.value = 0.0f;

		AsyncOperation async = SceneManager.LoadSceneAsync("Level" + PlayerPrefs.GetInt("SelectedLevel").ToString());
		
		while (!async.isDone) {
			progress.value = async.progress;
			yield return null;
		}
	}

	public void LoadGame() {
		StartCoroutine( LoadSceneContinue());
	}
	// ************************ //
}
