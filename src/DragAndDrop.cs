/*
 * Lets a Gameplay object be dragged with a SimplePanGesture and dropped on a target. The pan
 * handlers act only while the status is InProcess, and each virtual hook can veto its phase. The
 * object moves by the change in the gesture's world center. If the new position lies inside the
 * target's BoxCollider2D box and DragnDropCompleted agrees, it snaps onto the target, and the
 * default hook completes the gameplay. During a drag the renderers' sorting order is raised by
 * layerOrderDelta, and it is restored on release or completion.
 */
using System;
using TouchScript.Gestures.Simple;
using UnityEngine;
using TouchScript;

public class DragAndDrop : Gameplay
{
	[Header("Drag'n'Drop")]
	public GameObject targetPosition;
	public AudioClip soundStartDrag;
	public int layerOrderDelta;

	private Vector2 startPosition;
	private bool isOrderChanged;

	public override void onPlay() {
		// In fast-forward the drag is skipped, and the object is placed on the target and
		// completed at once.
		if (isFastForward) {
            transform.position = targetPosition.transform.position;
			Complete();
		}
	}
	
	protected void OnEnable() {
        base.OnEnable();
		// subscribe for events
		GetComponent<SimplePanGesture>().PanStarted += onPanStarted;
		GetComponent<SimplePanGesture>().Panned += onPanned;
		GetComponent<SimplePanGesture>().PanCompleted += onPanCompleted;
	}
	protected void OnDisable()
	{
        base.OnDisable();
		// unsubscribe from events
		GetComponent<SimplePanGesture>().PanStarted -= onPanStarted;
		GetComponent<SimplePanGesture>().Panned -= onPanned;
		GetComponent<SimplePanGesture>().PanCompleted -= onPanCompleted;
	}

	public virtual bool targetPositionTest(Vector3 position)
	{
        // The test compares x and y against half the collider size, using strict bounds and
        // ignoring z. For example, size (2,1) gives limits (1,0.5): offset (0.9,0.4) is inside,
        // while (1,0) is outside.
        Vector2 v = position - targetPosition.transform.position; 
		Vector2 delta = targetPosition.GetComponent<BoxCollider2D>().size / 2;
        return (Mathf.Abs(v.x) < delta.x) && (Mathf.Abs(v.y) < delta.y);
	}

	public virtual void onPanStarted(object sender, System.EventArgs e)
	{
		switch (GameplayStatus) {
		case Status.NotStart: break;
		case Status.InProcess:
			if (DragnDropStarted()) {
				startPosition = this.transform.position;
				Sound.Instance.Play(soundStartDrag);
				ChangeSortingOrder(layerOrderDelta, true);
			}
			break;
		case Status.Complete: break;
		}
	}
	
	public virtual void onPanned(object sender, System.EventArgs e)
	{
		switch (GameplayStatus) {
		case Status.NotStart: break;
		case Status.InProcess:
			if (DragnDropInProcess()) {
				var gesture = sender as SimplePanGesture;
				Vector3 newPosition = this.transform.position + gesture.WorldTransformCenter -
					gesture.PreviousWorldTransformCenter;
				// Because && short-circuits, DragnDropCompleted, and with it the default Complete,
				// runs only when the position is inside the target.
				if (targetPositionTest(newPosition) && DragnDropCompleted()) {
					transform.position = targetPosition.transform.position;
				} 
				else {
					this.transform.position = newPosition;
				}
			}
			break;
		case Status.Complete: break;
		}
	}
	
	public virtual void onPanCompleted(object sender, System.EventArgs e)
	{
		switch (GameplayStatus) {
		case Status.NotStart: break;
		case Status.InProcess:
			if (DragnDropCanceled()) {
				// With the default hook, release while still InProcess returns the object to where
				// the drag began.
				this.transform.position = startPosition;
			}
			ChangeSortingOrder(layerOrderDelta, false);
			break;
		case Status.Complete: break;
		}
	}
	
	public override void onComplete()
	{
		ChangeSortingOrder(layerOrderDelta, false);
	}
	
	public virtual bool DragnDropStarted() { return true; }
	public virtual bool DragnDropInProcess() { return true; }
	public virtual bool DragnDropCanceled() { return true; }
	public virtual bool DragnDropCompleted() { Complete(); return true; }
	
	// Utils
	protected void ChangeSortingOrder(int delta, bool isNew)
	{
		// isOrderChanged makes raising and restoring idempotent. With delta 5, order 10 becomes
		// 15, a second raise does nothing, and a restore brings it back to 10.
		if (0 != delta && isNew != isOrderChanged) {
			var renderers = GetComponents<Renderer>();
			for (int i = 0; i < renderers.Length; ++i) 
				renderers[i].sortingOrder += (isNew ? delta : -delta);
			isOrderChanged = isNew;
		}
	}
}
