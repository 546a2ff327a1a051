/*
 * Scrolls the Game Scene object with a pan gesture while keeping the camera's box inside this
 * background's box. OnEnable computes the bounds and subscribes the handler only when isEnabled is
 * already true. Later pans move the scene by the pan delta, and backgroudPan clamps the result.
 */
using UnityEngine;
using System;
using TouchScript;
using TouchScript.Gestures.Simple;

public class SceneScroll : MonoBehaviour
{
	public bool isEnabled = false;

	private GameObject gameScene;
	private Vector2 pointMin;
	private Vector2 pointMax;

	private void OnEnable()
	{
		if(isEnabled)
		{
			// Removing the handler first keeps it from being attached twice.
			GetComponent<SimplePanGesture>().Panned -= pannedHandler;
			GetComponent<SimplePanGesture>().Panned += pannedHandler;

			BoxCollider2D picBoxCamera = GameObject.Find("Main Camera").GetComponent<BoxCollider2D>();
			gameScene = GameObject.Find("Game Scene");

			Vector2 deltaCameraBox = picBoxCamera.size / 2.0f;

			BoxCollider2D picBox = GetComponent<BoxCollider2D>();
			Vector3 deltaBackgroudBox = (Vector3)(picBox.size / 2.0f - deltaCameraBox);

			Vector3 posCamera = picBoxCamera.transform.position;
			Vector3 posBackgroud = transform.position;

			// Example: a 20 by 10 background and a 10 by 6 camera, both at the origin, give a
			// half-difference of (5, 2). So x is held between -5 and 5, and y between -2 and 2.
			pointMax = posCamera + deltaBackgroudBox - posBackgroud;
			pointMin = posCamera - deltaBackgroudBox - posBackgroud;

			backgroudPan(gameScene.transform.position);
		}
	}

	private void OnDisable()
	{
		if(isEnabled)
		{
			GetComponent<SimplePanGesture>().Panned -= pannedHandler;
		}
	}

	public void SetEnabledOn(){
		isEnabled = true;
	}
	
	public void SetEnabledOff(){
		isEnabled = false;
	}

	private void pannedHandler(object sender, System.EventArgs e)
	{
		// Checking the flag here lets SetEnabledOff stop scrolling at once, even though the
		// handler stays attached.
		if(isEnabled)
		{
			var simplePanGesture = sender as SimplePanGesture;
			var newPosition = simplePanGesture.WorldTransformCenter;
			var previousPosition = simplePanGesture.PreviousWorldTransformCenter;

			Vector3 position = gameScene.transform.position + newPosition - previousPosition;

			backgroudPan(position);
		}
	}

	public void backgroudPan(Vector3 newPosition){
		newPosition.x = (pointMin.x < newPosition.x) ? newPosition.x : pointMin.x;
		newPosition.x = (newPosition.x < pointMax.x) ? newPosition.x : pointMax.x;
		newPosition.y = (pointMin.y < newPosition.y) ? newPosition.y : pointMin.y;
		newPosition.y = (newPosition.y < pointMax.y) ? newPosition.y : pointMax.y;
		
		// Keeps the scene's current depth; only x and y come from the clamped value.
		newPosition.z = gameScene.transform.position.z;
		gameScene.transform.localPosition = newPosition;
	}
}
