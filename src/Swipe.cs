/*
 * Turns the object's SimplePanGesture events into swipe hooks for a gameplay, passing them on only
 * while GameplayStatus is InProcess. Handlers are attached in OnEnable and detached in OnDisable,
 * each after the base call, so a disabled swipe hears no gesture. Subclasses override the virtual
 * hooks, which do nothing here.
 */
using TouchScript.Gestures.Simple;
using UnityEngine;

/// <summary>
/// A gameplay played by swiping: while it is in process, the object's pan gesture drives
/// SwipeStarted, SwipeInProcess with each step's world delta, SwipeCompleted and SwipeCanceled.
/// </summary>
public class Swipe : Gameplay
{
	protected void OnEnable()
	{
		base.OnEnable();
		// A SimplePanGesture must sit on the same object; without one, the subscriptions below
		// throw.
		SimplePanGesture gesture = GetComponent<SimplePanGesture>();
		gesture.PanStarted += onPanStarted;
		gesture.Panned += onPanned;
		gesture.PanCompleted += onPanCompleted;
		gesture.Cancelled += onCancelled;
	}

	protected void OnDisable()
	{
		base.OnDisable();
		SimplePanGesture gesture = GetComponent<SimplePanGesture>();
		gesture.PanStarted -= onPanStarted;
		gesture.Panned -= onPanned;
		gesture.PanCompleted -= onPanCompleted;
		gesture.Cancelled -= onCancelled;
	}

	void onPanStarted(object sender, System.EventArgs e)
	{
		if (GameplayStatus == Status.InProcess)
		{
			SwipeStarted();
		}
	}

	void onPanned(object sender, System.EventArgs e)
	{
		if (GameplayStatus == Status.InProcess)
		{
			SimplePanGesture gesture = sender as SimplePanGesture;
			// This is the step's world movement. A pan from (0,0) to (2,0.5) gives a delta of
			// (2,0.5), with z dropped.
			SwipeInProcess(gesture.WorldTransformCenter - gesture.PreviousWorldTransformCenter);
		}
	}

	void onPanCompleted(object sender, System.EventArgs e)
	{
		if (GameplayStatus == Status.InProcess)
		{
			SwipeCompleted();
		}
	}

	void onCancelled(object sender, System.EventArgs e)
	{
		if (GameplayStatus == Status.InProcess)
		{
			SwipeCanceled();
		}
	}

	public virtual bool SwipeStarted() { return true; }
	public virtual bool SwipeInProcess(Vector2 delta) { return true; }
	public virtual bool SwipeCanceled() { return true; }
	public virtual bool SwipeCompleted() { return true; }
}
