/*
 * Makes Feste jump when the player rubs across his sprite with a pan gesture, and returns him to
 * idle when the gesture ends. Pan steps add up in rubSumm, and passing rubActivationThreshold
 * switches state from Idle to Jump once per gesture.
 */
using UnityEngine;
using TouchScript;
using TouchScript.Gestures.Simple;

public class FesteRub : MonoBehaviour
{
	public float rubForse = 0.1f;
	public float rubActivationThreshold = 10;

	public Animator animatorFeste;

	private float rubSumm = 0;
	private FesteRubStates state = FesteRubStates.Idle;

	private void OnEnable()
	{
		GetComponent<SimplePanGesture>().Panned += onPanned;
		GetComponent<SimplePanGesture>().PanCompleted += onPanCompleted;

		state = FesteRubStates.Idle;
	}
	
	private void OnDisable()
	{
		GetComponent<SimplePanGesture>().Panned -= onPanned;
		GetComponent<SimplePanGesture>().PanCompleted -= onPanCompleted;
	}

	private void onPanned(object sender, System.EventArgs e)
	{
		var simplePanGesture = sender as SimplePanGesture;
		var newPosition = simplePanGesture.WorldTransformCenter;
		var previousPosition = simplePanGesture.PreviousWorldTransformCenter;

		float moveLength = -1;

		BoxCollider2D picBox = GetComponent<BoxCollider2D>();

		if(picBox.OverlapPoint(newPosition) || picBox.OverlapPoint(previousPosition) || IntersectionTest(newPosition, previousPosition,transform.position, picBox.size) )
		{
			moveLength = Vector2.Distance(newPosition, previousPosition);
			// Steps shorter than rubForse add nothing; longer ones add their length in rubForse
			// units. For example, 0.25 with 0.1 adds 2.5, so five such steps pass a threshold of
			// 10.
			if(rubForse <= moveLength)
			{
				rubSumm += moveLength / rubForse;
			}
		}
		if ((state == FesteRubStates.Idle) && rubActivationThreshold < rubSumm){
			animatorFeste.Play("Jump");
			state = FesteRubStates.Jump;
		}
	}

	private void onPanCompleted(object sender, System.EventArgs e)
	{
		if (state == FesteRubStates.Jump)
		{
			animatorFeste.Play("Idle");
			state = FesteRubStates.Idle;
		}
				
		rubSumm = 0;
	}

	// http://codereview.stackexchange.com/questions/1540/intersection-of-3d-line-and-sphere
	private static bool IntersectionTest(Vector2 a, Vector2 b, Vector2 c, Vector2 size){
		float angle = Vector2.Angle(c-a, b-a);
		float angleSin = Mathf.Sin(angle * Mathf.Deg2Rad);
		float distA_C = Vector2.Distance(a, c);
		float value = angleSin * distA_C;
		return value < Mathf.Sqrt(Mathf.Pow(size.x,2.0f) + Mathf.Pow(size.y,2.0f))/2.0f;
	}

	private enum FesteRubStates
	{
		Idle = 0,
		Jump = 1
	};
}
