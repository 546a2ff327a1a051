/*
 * Hides the loading screen through SceneManager.instance, then loads the named scene with
 * Application.LoadLevel.
 */
using UnityEngine;

public class SkipScene : MonoBehaviour {
	public void LoadScene (string sceneName) {
		SceneManager.instance.HideLoadingScreen(true);
		Application.LoadLevel (sceneName);
	}
}
