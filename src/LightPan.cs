/*
 * Lets the player drag this object while a pan lasts. The shadow object shows during the drag, and
 * the object snaps back to where it was when enabled once the pan ends.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures.Simple;

public class LightPan : MonoBehaviour
{

	public GameObject fire;
	public GameObject shadow;
	private Vector3 pointStart;

	private void OnEnable()
	{
		pointStart = transform.position;
		shadow.SetActive(false);

		GetComponent<SimplePanGesture>().PanStarted += onPanStarted;
		GetComponent<SimplePanGesture>().Panned += onPanned;
		GetComponent<SimplePanGesture>().PanCompleted += onPanCompleted;
	}

	private void OnDisable()
	{
		GetComponent<SimplePanGesture>().PanStarted -= onPanStarted;
		GetComponent<SimplePanGesture>().Panned -= onPanned;
		GetComponent<SimplePanGesture>().PanCompleted -= onPanCompleted;
	}
	private void onPanStarted(object sender, System.EventArgs e)
	{
		shadow.SetActive(true);
	}

	private void onPanned(object sender, System.EventArgs e)
	{
		var simplePanGesture = sender as SimplePanGesture;
		var newPosition = simplePanGesture.WorldTransformCenter;
		var previousPosition = simplePanGesture.PreviousWorldTransformCenter;
		
		// Moves by the change in pan centre since the previous event, so the object keeps its
		// offset from the finger instead of jumping to it.
		Vector3 position = transform.position + newPosition - previousPosition;
				transform.position = position;
	}

	private void onPanCompleted(object sender, System.EventArgs e)
	{
		transform.position = pointStart;
		shadow.SetActive(false);
	}

}
