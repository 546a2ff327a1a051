/*
 * A step of play that other code starts with Play and that finishes itself through Complete. Awake
 * turns the decor objects into IAct instances, registers with the SceneController found by name,
 * and hooks a tap gesture if a Collider2D is present. Play turns on the collider and every decor
 * act and stores a callback object and function name. Pause stops them again, and Complete pauses,
 * marks the status Complete and sends the callback message. Subclasses add behaviour through
 * onPlay, onPause and onComplete, and taps start a flash overlay, scale pulse or shake chosen by
 * feedbackMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TouchScript.Gestures;

//-------------------------------------
public class Gameplay : MonoBehaviour, IAct {
	/// <summary>
	/// DoHelp does nothing unless this is true, the object is active in the hierarchy and the
	/// status is InProcess.
	/// </summary>
	public bool IsHelp = true;

	[Header("Gameplay")]
	public UnityEngine.Object[] decor;

	public enum HelpMode
	{
		NoHelp,
		Lightning,
		Coloring
	}
	/// <summary>
	/// The first DoHelp call rewrites Coloring to Lightning, and it stays Lightning. NoHelp has no
	/// case in DoHelp and shows nothing.
	/// </summary>
	public HelpMode helpMode = HelpMode.Coloring;

	public enum FeedbackMode {
		NoFeedback,
		Lightning,
		Scale,
		Vibration
	}
	public FeedbackMode feedbackMode;
	public GameObject feedbackObject;

	public enum Status {
		NotStart,
		InProcess,
		Pause,
		Complete
	}

	public bool isFastForward;

	public AudioClip completeSound;

	/// <summary>
	/// Each Play sets this to true. Complete plays completeSound only while it is still true and
	/// the run is not fast-forwarded.
	/// </summary>
	protected bool isPlayComplete = true;

	IAct[] actsArray;
	/// <summary>
	/// Complete looks up the object with this name using GameObject.Find and sends callbackFunction
	/// to it. Both names must be non-empty for the message to go out.
	/// </summary>
	string callbackObject;
	string callbackFunction;
	Status gameplayStatus;

	public Status GameplayStatus {
		get {
			return gameplayStatus;
		}
	}

	public IAct[] DecorActs {
		get {
			return actsArray;
		}
	}

	void SetColliderEnabled (bool value)
	{
		Collider2D collider = GetComponent<Collider2D> ();
		if (collider != null) {
			collider.enabled = value;
		}
	}

	protected void Awake () {
		SetColliderEnabled (false);

		ActFunctions.ConvertObjects (decor, out actsArray, null);

		SceneController sceneController = GameObject.Find ("SceneController").GetComponent<SceneController> ();
		sceneController.AddGameplay (this);

		Collider2D collider = this.GetComponent<Collider2D> ();
		if (collider != null) {
			TapGesture tapGesture = this.GetComponent<TapGesture> ();
			if (null == tapGesture) {
				tapGesture = this.gameObject.AddComponent<TapGesture> ();
			}
			if (tapGesture != null) {
				tapGesture.Tapped += OnTappedShow;
			}
		}
	}

	/// <summary>
	/// Set while a help overlay is fading, so repeated DoHelp calls do not stack overlays.
	/// HelpVanishing clears it when the fade ends.
	/// </summary>
	bool isHelpOn = false;
	public void DoHelp ()
	{
		if (this.gameObject.activeInHierarchy && IsHelp && GameplayStatus == Gameplay.Status.InProcess) {
			switch (this.helpMode) {
			case HelpMode.Coloring:
				this.helpMode = HelpMode.Lightning;
				// This recurses only once: the mode is now Lightning, so the second call takes the
				// Lightning branch.
				DoHelp ();
				break;
			case HelpMode.Lightning:
				if (false == isHelpOn) {
					isHelpOn = true;
					Collider2D collider = this.GetComponent<Collider2D> ();
					// The overlay is sized from a BoxCollider2D. It is parented here, placed at
					// the box offset and scaled to the box size, so a size of (2, 1) gives a scale
					// of (2, 1, 1).
					if (collider != null && collider is BoxCollider2D) {
						GameObject touchHelper = (GameObject)GameObject.Instantiate (GameObject.Find ("TouchHelper"), new Vector3 (0f, 0f, 0f), this.transform.rotation);
						touchHelper.transform.parent = this.transform;
						BoxCollider2D box = collider as BoxCollider2D;
						touchHelper.transform.localPosition = box.offset;
						touchHelper.transform.localScale = new Vector3 (box.size.x, box.size.y, 1f);

						StartCoroutine (HelpVanishing (touchHelper));
					}
				}
				break;
			}
		}
	}

	public void Appear (EventArgs args) {
		// The duration is the sum of both vector components, so (0.5, 0.25) gives 0.75.
		float time = args.Vector.x + args.Vector.y;
		StandardAnimations.DoAppearance (this.gameObject, time);
	}

	public void Vanish (EventArgs args) {
		float time = args.Vector.x + args.Vector.y;
		StandardAnimations.DoVanishing (this.gameObject, time);
	}

	void HelpColoringFinish (SpriteRenderer renderer)
	{
		renderer.color = Color.white;
		renderer.material = Settings.instance.materialDefault;
		Animator animator = renderer.GetComponent<Animator> ();
		if (animator != null) {
			animator.enabled = true;
		}
	}

	/// <summary>
	/// Counts time down from 1 by frame time, so the fade lasts about a second. Alpha is Lerp(0,
	/// 0.5, time), which is 0.5 at the start and 0.25 halfway.
	/// </summary>
	IEnumerator HelpVanishing (System.Object touchHelper)
	{
		float time = 1f;

		GameObject goTouchHelper = (GameObject)touchHelper;
		Renderer[] renderers = goTouchHelper.GetComponentsInChildren<Renderer> ();

		while (0 < time) {
			for (int i = 0, count = renderers.Length; i < count; i++) {
				Renderer renderer = renderers [i];
				renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, Mathf.Lerp (0f, 0.5f, time));
			}

			time -= Time.deltaTime;
			yield return null;
		}

		GameObject.Destroy (goTouchHelper);
		isHelpOn = false;
	}

	public void ResetState (EventArgs args) {
		ResetState ();
	}

	public virtual void ResetState () {
		gameplayStatus = Status.NotStart;
	}

	/// <summary>
	/// Acts only from InProcess. Setting enabled to false stops Update in subclasses and triggers
	/// OnDisable, which unhooks the tap handler; Play reverses both.
	/// </summary>
	public void Pause () {
		if (GameplayStatus == Status.InProcess) {
			SetColliderEnabled (false);

			if (actsArray != null) {
				for (int i = 0, count = actsArray.Length; i < count; i++) {
					IAct act = actsArray [i];
					act.Pause ();
				}
			}

			this.enabled = false;
			gameplayStatus = Status.Pause;
			onPause ();
		}
	}

	public void Play (string callbackObject, string callbackFunction, bool fastForward = false) {
		// Runs only from NotStart or Pause, so a completed gameplay ignores Play until ResetState
		// sets NotStart.
		if (GameplayStatus != Status.InProcess && GameplayStatus != Status.Complete) {
			Historian.GameplayStart (this);

			// Fast-forward activates an inactive object. If the object is still inactive in the
			// hierarchy afterwards, a parent is inactive, and an error is logged.
			if (fastForward && this.gameObject.activeInHierarchy == false) {
				gameObject.SetActive (true);

				if (this.gameObject.activeInHierarchy == false) {
					Debug.LogErrorFormat ("gameObject '{0}' is not active", name);
				}
			}

			this.isPlayComplete = true;
			this.isFastForward = fastForward;
			this.callbackObject = callbackObject;
			this.callbackFunction = callbackFunction;

			gameplayStatus = Status.InProcess;

			SetColliderEnabled (true);

			if (actsArray != null) {
				for (int i = 0, count = actsArray.Length; i < count; i++) {
					IAct act = actsArray [i];
					act.Play (null, null);
				}
			}

			this.enabled = true;
			// onPlay runs last, after the status is InProcess, so an override may call Complete at
			// once, as a fast-forwarded Mover does.
			onPlay ();
		}
	}

	public void Complete () {
		if (GameplayStatus == Status.InProcess) {
			// Pause runs first, so the collider, decor acts and component are stopped and onPause
			// fires before the status becomes Complete.
			Pause ();

			if (false == isFastForward && isPlayComplete && completeSound != null) {
				Sound.Instance.Play (completeSound);
			}

			gameplayStatus = Status.Complete;

			if (false == string.IsNullOrEmpty (callbackObject) && false == string.IsNullOrEmpty (callbackFunction)) {
				// The sender's status is already Complete when the message arrives, which lets
				// NecessaryGameplay count it as finished.
				GameObject go = GameObject.Find (callbackObject);
				go.SendMessage (callbackFunction);
			}

			onComplete ();

			Historian.GameplayFinish (this);
		}
	}

	public string GetName () {
		return this.name;
	}

	public virtual void onPlay () {

	}

	public virtual void onPause () {

	}

	public virtual void onComplete () {

	}

	public void DoScale () {
		StartCoroutine (FeedbackScale ());
	}

	public void DoVibration () {
		StartCoroutine (FeedbackVibration ());
	}

	protected void OnEnable () {
		TapGesture tapGesture = this.GetComponent<TapGesture> ();
		if (tapGesture != null) {
			// Removed first, as Awake may have added it, so each tap is handled once.
			tapGesture.Tapped -= OnTappedShow;
			tapGesture.Tapped += OnTappedShow;
		}
	}

	protected void OnDisable () {
		TapGesture tapGesture = this.GetComponent<TapGesture> ();
		if (tapGesture != null) {
			tapGesture.Tapped -= OnTappedShow;
		}
	}

	bool isFeedbackOn = false;
	/// <summary>
	/// Only one feedback runs at a time. The NoFeedback and Lightning cases clear the flag straight
	/// away (DoHelp keeps one flash at a time), so taps do not leave it set.
	/// </summary>
	void OnTappedShow (object obj, System.EventArgs e) {
		if (false == isFeedbackOn) {
			isFeedbackOn = true;

			GameObject feedbackTarget = (feedbackObject != null) ? feedbackObject : this.gameObject;

			switch (feedbackMode) {
			case FeedbackMode.Lightning:
				DoHelp ();
				isFeedbackOn = false;
				break;
			case FeedbackMode.Scale:
				// The completion callback clears the flag, so no new feedback starts until the
				// pulse ends.
				StandardAnimations.DoScale (feedbackTarget, () => isFeedbackOn = false);
				break;
			case FeedbackMode.Vibration:
				StartCoroutine (FeedbackVibration ());
				break;
			default:
				isFeedbackOn = false;
				break;
			}
		}
	}

	/// <summary>
	/// Grows the target to 1.1 times its scale and back, each half lasting time / 2 = 0.05 s. At 60
	/// frames per second, i rises by about 0.33 per frame. Frames in between set z scale to 0, and
	/// the start scale is restored at the end.
	/// </summary>
	IEnumerator FeedbackScale ()
	{
		GameObject obj = (feedbackObject != null) ? feedbackObject : this.gameObject;

		float time = 0.1f;
		float k = 1.1f;

		Vector3 scaleStart = obj.transform.localScale;
		Vector3 scaleFinish = k * scaleStart;
		float i = 0f;
		while (i < 1f) {
			obj.transform.localScale = new Vector3 (Mathf.Lerp (scaleStart.x, scaleFinish.x, i), Mathf.Lerp (scaleStart.y, scaleFinish.y, i));
			i += Time.deltaTime / (time / 2f);
			yield return null;
		}
		obj.transform.localScale = scaleFinish;
		i = 0f;
		while (i < 1f) {
			obj.transform.localScale = new Vector3 (Mathf.Lerp (scaleFinish.x, scaleStart.x, i), Mathf.Lerp (scaleFinish.y, scaleStart.y, i));
			i += Time.deltaTime / (time / 2f);
			yield return null;
		}
		obj.transform.localScale = scaleStart;

		isFeedbackOn = false;
	}

	/// <summary>
	/// Shakes three times by an offset of (0.1, 0.01): 0.01 s out to the right, 0.02 s across to
	/// the left and 0.01 s back to the start. Frames inside a leg write a Vector2, so z is 0 until
	/// the leg ends.
	/// </summary>
	IEnumerator FeedbackVibration ()
	{
		GameObject obj = (feedbackObject != null) ? feedbackObject : this.gameObject;

		float time = 0.01f;
		Vector3 delta = new Vector3 (0.1f, 0.01f, 0f);

		Vector3 positionStart = obj.transform.position;
		Vector3 positionRight = positionStart + delta;
		Vector3 positionLeft = positionStart - delta;

		for (int i = 0; i < 3; i++) {
			float j = 0f;
			while (j < 1f) {
				obj.transform.position = new Vector2 ( Mathf.Lerp (positionStart.x, positionRight.x, j) , Mathf.Lerp (positionStart.y, positionRight.y, j) );
				j += Time.deltaTime / time;
				yield return null;
			}
			obj.transform.position = positionRight;

			j = 0f;
			while (j < 1f) {
				obj.transform.position = new Vector2 (Mathf.Lerp (positionRight.x, positionLeft.x, j), Mathf.Lerp (positionRight.y, positionLeft.y, j));
				j += Time.deltaTime / (2 * time);
				yield return null;
			}
			obj.transform.position = positionLeft;

			j = 0f;
			while (j < 1f) {
				obj.transform.position = new Vector2 (Mathf.Lerp (positionLeft.x, positionStart.x, j), Mathf.Lerp (positionLeft.y, positionStart.y, j));
				j += Time.deltaTime / time;
				yield return null;
			}
			obj.transform.position = positionStart;
		}

		isFeedbackOn = false;
	}

	void OnMouseEnter()
	{
		CustomCursor.SetIsInteractiveStatic (true);
	}

	void OnMouseExit()
	{
		CustomCursor.SetIsInteractiveStatic (false);
	}
}
