/*
 * Drags movingObject toward target along a straight line during a swipe: each swipe delta is
 * projected onto the start-to-target direction and added to the position. Reaching or overshooting
 * the target snaps the object onto it and completes the gameplay. A looping sound plays while the
 * object moves and stops after delayToStop seconds without motion.
 */
using UnityEngine;

//-------------------------------------
public class Mover : Swipe {
	[Header("Mover")]
	public GameObject movingObject;
	public GameObject target;
	public AudioClip movingSound;
	public bool onlyForward = true;
	public float delayToStop = 0.3f; // seconds

	Vector3 vector;
	Vector2 accuracy;
	Vector2 movingObjectStartPosition;

	Vector2 prevPosition;
	float timeToStop;

	private bool isMoving;

	public override void onPlay () {
		if (null == movingObject) {
			movingObject = this.gameObject;
		}

		if (isFastForward) {
			movingObject.transform.position = target.transform.position;
			Complete ();
		} else {
			prevPosition = this.movingObject.transform.position;
			isMoving = false;
		}
	}

	public override void onComplete () {
		if (isMoving) {
			StopMoving ();
		}
	}

	public void StartMoving () {
		if (movingSound != null) {
			Sound.Instance.PlayLoop (movingSound);
		}
		isMoving = true;
	}

	public void StopMoving () {
		if (movingSound != null) {
			Sound.Instance.StopLoop (movingSound);
		}
		isMoving = false;
	}

	public override bool SwipeStarted () {
		movingObjectStartPosition = this.movingObject.transform.position;
		vector = target.transform.position - this.movingObject.transform.position;
		vector.z = 0f;
		vector.Normalize ();
		// The diagonal of the target box is the snap radius, so a size of (1, 1) snaps within
		// about 1.41.
		accuracy = target.GetComponent<BoxCollider2D> ().size;

		return true;
	}

	public override bool SwipeInProcess (Vector2 delta) {
		if (delta.x != 0f || delta.y != 0f) {
			Vector3 proj = Vector3.Project(delta, vector);

			if (false == onlyForward || Vector2.Angle(proj, vector) < 90f) {
				if (false == isMoving) {
					StartMoving ();
				}

				movingObject.transform.position += proj;

				float distanceToTarget = Vector2.Distance (movingObject.transform.position, target.transform.position);
				float distanceToMovingObjectStart = Vector2.Distance (movingObject.transform.position, movingObjectStartPosition);
				float distanceStart_Target = Vector2.Distance (movingObjectStartPosition, target.transform.position);

				// The second test catches overshoot. On the segment, the two distances add up to
				// the start-to-target distance; past the end they add up to more than 1.1 times
				// it. On a 10-unit path, 1 unit past the target gives 1 + 11 = 12 > 11.
				if (distanceToTarget < accuracy.magnitude || 1.1f * distanceStart_Target < distanceToTarget + distanceToMovingObjectStart) {
					movingObject.transform.position = target.transform.position;

					Complete ();
				}
			}
		}

		return true;
	}

	public override bool SwipeCanceled () {
		StopMoving ();
		return base.SwipeCanceled ();
	}

	public override bool SwipeCompleted () {
		StopMoving ();
		return base.SwipeCompleted ();
	}

	protected void Update ()
	{
		if (isMoving) {
			Vector2 position = movingObject.transform.position;
			if (position != prevPosition) {
				timeToStop = delayToStop;
				prevPosition = position;
			} else if (0 < timeToStop) {
				timeToStop -= Time.deltaTime;
				if (timeToStop <= 0f) {
					StopMoving ();
				}
			}
		}
	}
}
