/*
 * Scrolls a horizontal row of background tiles by speed units per second. Any tile that passes
 * plus or minus xMax moves to the other end of the row. The Start methods build the row by cloning
 * center, with the left or right end piece at x = 0 and the clones laid out away from it.
 * FinishLeft or FinishRight swaps the next tile to cross for the matching end piece. After that,
 * each tile that crosses is removed, and scrolling stops when the last one goes.
 */
using System;
using UnityEngine;

//-------------------------------------
public class MovingBack : MonoBehaviour
{
	public GameObject left;
	public GameObject center;
	public GameObject right;
	public int count;
	public float speed;
	public bool isMove;

	GameObject[] backs = new GameObject[0];
	float xMax;

	enum State
	{
		None,
		StartLeft,
		StartCenter,
		StartRight,
		Go,
		Pause,
		FinishLeftBegin,
		FinishLeftEnd,
		FinishRight,
		Stop
	}
	State state;

	public void SetSpeed (EventArgs args) {
		// A zero x keeps the current speed.
		if (args.Vector.x != 0f) {
			speed = args.Vector.x;
		}
	}

	public void StartLeft (EventArgs args) {
		left.SetActive (true);
		center.SetActive (true);
		right.SetActive (false);

		backs = new GameObject[count + 1];
		for (int i = 0; i < count; i++) {
			GameObject back = (GameObject)GameObject.Instantiate(center);

			back.transform.parent = center.transform.parent;

			backs [i] = back;
		}

		int index = count;
		backs [index] = left;

		float xWidth = center.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		// The wrap bound is half the span of count tiles. With count 4 and width 2, xMax is 4, and
		// a tile passing 4 while moving right moves back by 2 * 4 = 8.
		xMax = 0.5f * count * xWidth;
		float xStart = 0f;
		float zStart = center.transform.localPosition.z;
		for (int i = 0; i < count; i++) {
			backs [i].transform.localPosition = new Vector3 (xStart + (i + 1) * xWidth, 0f, zStart);
		}
		int last = count;
		backs [last].transform.localPosition = new Vector3 (xStart, 0f, zStart);

		isMove = true;
	}

	public void StartCenter (EventArgs args) {
		left.SetActive (false);
		center.SetActive (true);
		right.SetActive (false);

		backs = new GameObject[count];
		backs [0] = center;
		for (int i = 1; i < count; i++) {
			GameObject back = (GameObject)GameObject.Instantiate(center);

			back.transform.parent = center.transform.parent;

			backs [i] = back;
		}

		float xWidth = center.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		xMax = 0.5f * count * xWidth;
		// Centers the row: count 4 and width 2 give xStart -3 and tiles at -3, -1, 1 and 3.
		float xStart = -0.5f * xWidth * (count - 1);
		float zStart = center.transform.localPosition.z;
		for (int i = 0; i < count; i++) {
			backs [i].transform.localPosition = new Vector3 (xStart + i * xWidth, 0f, zStart);
		}

		isMove = true;
	}

	public void StartRight (EventArgs args) {
		left.SetActive (false);
		center.SetActive (true);
		right.SetActive (true);

		backs = new GameObject[count + 1];
		for (int i = 0; i < count; i++) {
			GameObject back = (GameObject)GameObject.Instantiate(center);

			back.transform.parent = center.transform.parent;

			backs [i] = back;
		}

		int index = count;
		backs [index] = right;

		float xWidth = center.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		xMax = 0.5f * count * xWidth;
		float xStart = 0f;
		float zStart = center.transform.localPosition.z;
		// Clones sit to the left of the right end piece, mirroring StartLeft.
		for (int i = 0; i < count; i++) {
			backs [i].transform.localPosition = new Vector3 (xStart - (i + 1) * xWidth, 0f, zStart);
		}
		int last = count;
		backs [last].transform.localPosition = new Vector3 (xStart, 0f, zStart);

		isMove = true;
	}

	public void Go (EventArgs args) {
		isMove = true;
	}

	public void Stay (EventArgs args) {
		isMove = false;
	}

	public void FinishLeft (EventArgs args) {
		Debug.Log ("FinishLeft");
		state = State.FinishLeftBegin;
	}

	public void FinishRight (EventArgs args) {
		state = State.FinishRight;
	}

	void Update ()
	{
		if (isMove) {
			if (state != State.Stop) {
				float dx = speed * Time.deltaTime;
				int change = -1;
				bool removeLast = false;

				// Mathf.Sign returns 1 for zero, so a zero speed is tested against +xMax.
				float sign = Mathf.Sign (speed);
				float c = sign * xMax;

				for (int i = 0, count = backs.Length; i < count; i++) {
					Transform back = backs [i].transform;
					float x_i = back.localPosition.x + dx;

					if ((0f <= sign && x_i < c) || (sign < 0f && c < x_i)) {
						back.localPosition = new Vector3 (x_i, back.localPosition.y, back.localPosition.z);
					} else {
						switch (state) {
						case State.FinishRight:
						case State.FinishLeftBegin:
							// The first tile to cross is replaced by the finishing piece, and the
							// tiles that cross after it are removed as on the left.
							GameObject edge = (state == State.FinishRight) ? right : left;
							edge.SetActive (true);
							edge.transform.localPosition = new Vector3 (x_i - 2 * c, back.localPosition.y, back.localPosition.z);
							GameObject.Destroy (backs [i]);
							backs [i] = edge;
							state = State.FinishLeftEnd;
							break;
						case State.FinishLeftEnd:
							// The crossing tile is swapped to the end unless it is already there,
							// so the removal below drops it.
							if (i != count - 1) {
								change = i;
							}
							GameObject.Destroy (back.gameObject);
							removeLast = true;
							// Scrolling stops once the only remaining tile crosses.
							if (count == 1) {
								isMove = false;
							}
							break;
						default:
							// This is the field count, not the loop's local count. In the
							// StartLeft and StartRight layouts, that index holds the end piece,
							// which is dropped instead of wrapped.
							if (i != this.count) {
								back.localPosition = new Vector3 (x_i - 2 * c, back.localPosition.y, back.localPosition.z);
							} else {
								removeLast = true;
							}
							break;
						}
					}
				}

				if (change != -1) {
					GameObject crossed = backs [change];
					backs [change] = backs [backs.Length - 1];
					backs [backs.Length - 1] = crossed;
				}

				if (removeLast) {
					int last = backs.Length - 1;
					backs [last].SetActive (false);
					Array.Resize<GameObject> (ref backs, last);
				}
			}
		}
	}
}
