/*
 * Drives startup. It caps the frame rate and awaits value updates on qualifying configuration
 * assets. It then loads the HUD, Field and Background scenes additively, one after another, while
 * filling a progress bar. Finally it hides the loading screen and destroys the canvas.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartUpScript : MonoBehaviour {

	public GameObject loadingScreen;
	public GameObject canvas;
	public Transform progressBarFill;
	/// <summary>
	/// These are each scene's shares of the bar's width, summing to 0.99.
	/// </summary>
	private float FRACTION_OF_TIME_LOADING_HUD = .57f;
	private float FRACTION_OF_TIME_LOADING_FIELD = .28f;
	private float FRACTION_OF_TIME_LOADING_BACKGROUND = .14f;
    public static bool started = false;

    IEnumerator Start () {
        Application.targetFrameRate = 30;
        started = true;
        // Loads every UpdateableScriptableObject under Resources so that FindObjectsOfTypeAll on
        // the next line finds them.
        Resources.LoadAll(string.Empty, typeof(UpdateableScriptableObject));
        var configurations = Resources.FindObjectsOfTypeAll(typeof(UpdateableScriptableObject));
        foreach (UpdateableScriptableObject configuration in configurations) {
            // Only debug builds update, and only configurations flagged androidAutoUpdate; each
            // update finishes before the next starts and before any scene loads.
            if (configuration.androidAutoUpdate && Debug.isDebugBuild) {
                yield return configuration.UpdateValues();
            }
        }
        float totalProgress = 0;
        float hudProgress = 0;
        float fieldProgress = 0;
        float backgroundProgress = 0;
        AsyncOperation hudAsyncLoad = SceneManager.LoadSceneAsync("HUD", LoadSceneMode.Additive);

        while (!hudAsyncLoad.isDone) {
			hudProgress = hudAsyncLoad.progress * FRACTION_OF_TIME_LOADING_HUD;
            totalProgress = hudProgress;
            // The bar's x scale is the filled fraction. For example, HUD last read at 0.9 and
            // Field at 0.5 give 0.9*0.57 + 0.5*0.28 = 0.653.
            progressBarFill.localScale = new Vector2(totalProgress, 1);
            yield return null;
        }

        AsyncOperation fieldAsyncLoad = SceneManager.LoadSceneAsync("Field", LoadSceneMode.Additive);
        while (!fieldAsyncLoad.isDone) {
            fieldProgress = fieldAsyncLoad.progress * FRACTION_OF_TIME_LOADING_FIELD;
            // Each stage adds its own share to the values left by earlier stages.
            totalProgress = hudProgress + fieldProgress;
            progressBarFill.localScale = new Vector2(totalProgress, 1);
            yield return null;
        }

        // Runs after Field has finished loading and before Background starts.
        FieldStartUp.AfterLoadingField();
        AsyncOperation backgroundAsyncLoad = SceneManager.LoadSceneAsync("Background", LoadSceneMode.Additive);

        while (!backgroundAsyncLoad.isDone) {
			backgroundProgress = backgroundAsyncLoad.progress * FRACTION_OF_TIME_LOADING_BACKGROUND;
            totalProgress = hudProgress + fieldProgress + backgroundProgress;
            progressBarFill.localScale = new Vector2(totalProgress, 1);
            yield return null;
        }
        loadingScreen.SetActive(false);

        Destroy(canvas);
    }
}
