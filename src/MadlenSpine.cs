/*
 * Plays Madlen's animations when the player circles a finger around this object. The swept angle
 * is summed from the start of the pan, and passing angleActivationThreshold in either direction
 * plays an animation and returns to Idle after two seconds.
 */
using UnityEngine;
using System.Collections;
using TouchScript;
using TouchScript.Gestures.Simple;

public class MadlenSpine : MonoBehaviour
{
	public float angleActivationThreshold = 1080;
	public Animator AnimatorMadlen;

	private float angleSumm = 0;

	private void OnEnable()
	{
		GetComponent<SimplePanGesture>().PanStarted += onPanStarted;
		GetComponent<SimplePanGesture>().Panned += onPanned;
		GetComponent<SimplePanGesture>().PanCompleted += onPanCompleted;
		Debug.Log (1);
	}

	private void OnDisable()
	{
		GetComponent<SimplePanGesture>().PanStarted -= onPanStarted;
		GetComponent<SimplePanGesture>().Panned -= onPanned;
		GetComponent<SimplePanGesture>().PanCompleted -= onPanCompleted;
	}

	private void onPanStarted(object sender, System.EventArgs e)
	{
		angleSumm = 0;
	}

	private void onPanned(object sender, System.EventArgs e)
	{
		var simplePanGesture = sender as SimplePanGesture;
		Vector2 newPosition = simplePanGesture.WorldTransformCenter;
		Vector2 previousPosition = simplePanGesture.PreviousWorldTransformCenter;
		
		var basis = transform.position;

		float angle = SignedAngle(previousPosition - (Vector2)basis, newPosition - (Vector2)basis);
		angleSumm += angle;
		Debug.Log (angleSumm);
		// The default 1080 is three full turns. A positive sum triggers PrepareToScream, a
		// negative one Heal, and the sum then restarts from zero.
		if (angleActivationThreshold < angleSumm) {
			AnimatorMadlen.Play ("PrepareToScream");
			StartCoroutine(WaitAndIdle(2.0f));
			angleSumm = 0;
		} else if (angleSumm < -angleActivationThreshold) {
			AnimatorMadlen.Play ("Heal");
			StartCoroutine(WaitAndIdle(2.0f));
			angleSumm = 0;
		}
	}

	IEnumerator WaitAndIdle(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		AnimatorMadlen.Play ("Idle");
	}
	
	private void onPanCompleted(object sender, System.EventArgs e)
	{
	}
	
	
	/// <summary>
	/// The cross product of the two vectors, with z zero, has positive z when b lies
	/// counterclockwise of a. The angle is negated in that case, so clockwise motion counts as
	/// positive.
	/// </summary>
	private static float SignedAngle(Vector2 a, Vector2 b) {
		float angle = Vector2.Angle(a, b);
		
		var c = Vector3.Cross(a, b);
		if (c.z > 0f) {
			angle = -angle;
		}
		return angle;
	}

}
