/*
 * On every frame, sorts the camera aspect into 4:3, 16:10 or 16:9 bands. When the band changes, it
 * sets the orthographic size and the side border, moves the UI buttons between top and bottom,
 * then raises SizeChanged. Start records the top edge of the view as an anchor, so resizing keeps
 * that edge fixed.
 */
using System;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	[Header("Buttons")]
	public GameObject buttonPause;
	public GameObject buttonHelp;
	public GameObject buttonSelect;

	[Header("Borders")]
	public GameObject borderSide;

	private AspectMode currentMode;
	private Vector3 anchorPoint;

	[Header("Screen Ratio")]
	public float SizeMode4x3 = 7.625f;   // 15.25 / 2
	public float SizeMode16x10 = 7.65f;   // 15.3  / 2
	public float SizeMode16x9 = 6.75f;   // 13.5  / 2

	private RectTransform buttonPauseRectTransform;
	private RectTransform buttonHelpRectTransform;
	private RectTransform buttonMenuRectTransform;

	public event Action SizeChanged;

	public enum AspectMode {
		None,
		Mode4x3,
		Mode16x10,
		Mode16x9,
	}

	// Overrides

	public void Update()
	{
		UpdateCamera();
	}
	
	// Update camera on change mode
	public void UpdateCamera()
	{
		Camera myCamera = Camera.main;
		AspectMode mode = AspectMode.None;

		const float error = 0.1f;

		// With error 0.1, an aspect below about 1.433 is 4x3, up to 1.7 is 16x10, and above that
		// is 16x9. For example, 1.6 is 16x10 and 1.778 is 16x9.
		if (myCamera.aspect < 4f / 3f + error) 
			mode = AspectMode.Mode4x3;
		else if (myCamera.aspect <= 1.6f + error)
			mode = AspectMode.Mode16x10;
		else
			mode = AspectMode.Mode16x9;
		
		// currentMode starts as None, so the first call from Start always applies a mode.
		if (currentMode != mode) {
			SwitchMode(mode);
			currentMode = mode;
			if (null != SizeChanged) {
				SizeChanged();
			}
		}
	}

	public void SwitchMode(AspectMode mode)
	{
		switch (mode) {
		case AspectMode.Mode4x3:
			borderSide.SetActive(false);
			CameraSetSize( SizeMode4x3);
			SetButtonsPosition( false );
			break;
		case AspectMode.Mode16x10:
			borderSide.SetActive(true);
			CameraSetSize( SizeMode16x10);
			SetButtonsPosition( true );
			break;
		case AspectMode.Mode16x9:
			borderSide.SetActive(true);
			CameraSetSize( SizeMode16x9);
			SetButtonsPosition( true );
			break;
		}
	}

	protected void Start() {
		Camera myCamera = Camera.main;
		// The anchor is set here, before any resize, and must come before the first UpdateCamera
		// that moves the camera.
		anchorPoint = myCamera.transform.localPosition + Vector3.up * myCamera.orthographicSize;
		buttonPauseRectTransform = buttonPause.GetComponent<RectTransform>();
		buttonHelpRectTransform = buttonHelp.GetComponent<RectTransform>();
		buttonMenuRectTransform = buttonSelect.GetComponent<RectTransform>();
		UpdateCamera();
	}

	// Helpers

	private void CameraSetSize (float size)
	{
		Camera myCamera = Camera.main;
		myCamera.orthographicSize = size;
		// Moving the center down by the new half-height keeps the top edge at the anchor. Size
		// 6.75 puts the center 6.75 below it.
		myCamera.transform.localPosition = anchorPoint + Vector3.down * size;
	}

	private void SetButtonsPosition(bool isTop)
	{
		// A button's y sign is flipped only when it is on the wrong side, so repeated calls with
		// the same isTop change nothing.
		if (isTop == (buttonPauseRectTransform.localPosition.y < 0)) {
			Vector3 temp = buttonPauseRectTransform.localPosition;
			temp.y = -temp.y;
			buttonPauseRectTransform.localPosition = temp;
		}

		// Help button
		if (isTop == (buttonHelpRectTransform.localPosition.y < 0)) {
			Vector3 temp = buttonHelpRectTransform.localPosition;
			temp.y = -temp.y;
			buttonHelpRectTransform.localPosition = temp;
		}

		// Menu button
		if (isTop == (buttonMenuRectTransform.localPosition.y < 0)) {
			Vector3 temp = buttonMenuRectTransform.localPosition;
			temp.y = -temp.y;
			// stick menu button with pause button and change it y-position
			if (isTop) {
				float x = buttonPauseRectTransform.localPosition.x;
				float deltaX = x - temp.x;
				temp.x = x;
				temp.y += deltaX; 
			} else {
				float y = buttonPauseRectTransform.localPosition.y;
				float deltaY = y - temp.y;
				temp.y = y;
				temp.x -= deltaY; 
			}
			buttonMenuRectTransform.localPosition = temp;
		}
	}
}
