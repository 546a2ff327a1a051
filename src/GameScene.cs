/*
 * A Character whose SetPosition pans a SceneScroll background when one is assigned, and otherwise
 * moves its own local position.
 */
using UnityEngine;

public class GameScene : Character
{	
	public SceneScroll sceneScroll;
	
	public override void SetPosition (Vector3 position)
	{
		if (sceneScroll != null) {
			sceneScroll.backgroudPan(position);
		} else {
			transform.localPosition = position;
		}
	}
}
