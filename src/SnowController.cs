/*
 * Puts this object's renderer on the UI sorting layer when it starts, so it draws in that layer's
 * order.
 */
using UnityEngine;

public class SnowController : MonoBehaviour {
	void Start () {
		GetComponent<Renderer>().sortingLayerName = "UI";
	}
}
