/*
 * Moves along the start-to-finish direction while isRun is set, stepping velocity units per 0.015
 * s of frame time. Once its 2D distance to the finish falls below twice the velocity, it jumps
 * back to the start position, so it loops.
 */
using UnityEngine;

//-------------------------
public class MovingObject : MonoBehaviour
{
	public Transform positionStart;
	public Transform positionFinish;

	public bool isRun;
	public float velocity = 1f;

	public void Run (EventArgs args) {
		isRun = true;
	}

	public void Stop (EventArgs args) {
		isRun = false;
	}

	public void SetVelocity(EventArgs args) {
		velocity = args.Vector.x + args.Vector.y;
	}

	protected void Start ()
	{
		// Keeps the object's own x and takes only y and z from positionStart.
		this.transform.position = new Vector3 (this.transform.position.x, positionStart.position.y, positionStart.position.z);
	}

	protected void Update () {
		if (isRun) {
			Vector3 start = positionStart.position;
			Vector3 finish = positionFinish.position;
			Vector3 position = this.transform.position;

			float distance = Vector2.Distance (position, finish);

			if (Mathf.Abs(distance) < Mathf.Abs (2 * velocity)) {
				this.transform.position = start;
			} else {
				Vector2 dv = (Vector2)(finish - start);
				dv.Normalize ();
				dv *= (velocity * Time.deltaTime) / 0.015f;

				position.Set (position.x + dv.x, position.y + dv.y, position.z);
				this.transform.position = position;
			}
		}
	}
}
