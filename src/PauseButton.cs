using UnityEngine;
using UnityEngine.UI;

//------------------
public class PauseButton : MonoBehaviour {
	Conductor conductor;
	bool onPause;

	public Image pauseCurtain;
	Button buttonSelect;
	public Collider2D pauseCollider;
	public Goal goal;
	public Button HelpButton;

	void Awake () {
		GameObject buttonSelectObject = GameObject.Find ("ButtonSelect");
		if (buttonSelectObject != null) {
			buttonSelect = buttonSelectObject.GetComponent<Button> ();
		}

		this.conductor = GameObject.Find ("Conductor").GetComponent<Conductor> ();
		// It starts paused, the volume divided as a pause divides it, so this call takes the resume
		// branch and the scene starts unpaused at the conductor's own volume.
		this.onPause = true;
		this.conductor.Volume /= 3f;

		OnClicked ();
	}

	public void OnClicked() {
		if (onPause) {
			pauseCurtain.enabled = false;
			SetEnabledGameplayPause (true);
			Time.timeScale = 1f;
			onPause = false;
			// Volume is divided by 3 on pause and multiplied by 3 on resume. The two branches must
			// stay paired or the level drifts.
			conductor.Volume *= 3f;
			if (buttonSelect != null) {
				buttonSelect.gameObject.SetActive (false);
			}
		} else {
			pauseCurtain.enabled = true;
			SetEnabledGameplayPause (false);
			// A time scale of 0 stops everything driven by Time.deltaTime, including the feedback
			// and help coroutines.
			Time.timeScale = 0;
			onPause = true;
			conductor.Volume /= 3f;
			if (buttonSelect != null) {
				buttonSelect.gameObject.SetActive (true);
			}
		}
	}

	public void SetFullscreenGameplay (bool value)
	{
		if (value) {
			goal.SetBlock (true);
			HelpButton.interactable = false;
		} else {
			goal.SetBlock (false);
			HelpButton.interactable = true;
		}
	}

	public void SetEnabledGameplay (bool value) {
		if (value) {
			pauseCollider.enabled = false;

			SetFullscreenGameplay (!value);
			CustomCursor.SetState (CustomCursor.CursorState.Usual);
		} else {
			pauseCollider.enabled = true;

			SetFullscreenGameplay (!value);
			CustomCursor.SetState (CustomCursor.CursorState.Uninteractive);
		}
	}

	public bool IsEnabledGameplay {
		get {
			// Gameplay counts as enabled while the pause collider is off.
			return false == pauseCollider.enabled;
		}
	}

	bool pauseColliderEnabled;
	bool goalBlock;
	CustomCursor.CursorState cursorState;
	/// <summary>
	/// Pausing saves the collider, goal block and cursor state. Resuming reapplies them after
	/// SetEnabledGameplay, because that call overwrites the fullscreen state (goal block and help
	/// button) and cursor.
	/// </summary>
	void SetEnabledGameplayPause(bool value) {
		if (value) {
			SetEnabledGameplay (!pauseColliderEnabled);
			SetFullscreenGameplay (goalBlock);
			CustomCursor.SetState (cursorState);
		} else {
			pauseColliderEnabled = (false == IsEnabledGameplay);
			cursorState = CustomCursor.GetState ();
			goalBlock = goal.IsBlock ();
			SetEnabledGameplay (false);
			// The cursor shows as usual over the pause screen, even though gameplay is blocked.
			CustomCursor.SetState (CustomCursor.CursorState.Usual);
		}
	}
}
