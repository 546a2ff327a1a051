/*
 * Shows help through the SceneController when the button is clicked or Space is pressed, but only
 * while the PauseButton reports gameplay enabled. Both objects are found by name in Start.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------
public class HelpButton : MonoBehaviour {
	SceneController sceneController;
	PauseButton pauseButton;

	void Start () {
		sceneController = GameObject.Find ("SceneController").GetComponent<SceneController> ();
		pauseButton = GameObject.Find ("Pause Button").GetComponent<PauseButton> ();
	}

	public void OnClicked()
	{
		if (pauseButton.IsEnabledGameplay) {
			sceneController.ShowHelp ();
		}
	}
		
	void Update()
	{
		if (Input.GetKeyDown ("space")) {
			OnClicked ();
		}
	}
}
