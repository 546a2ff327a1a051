/*
 * Draws frame time and frame rate in green text at the top-left of the screen. A coroutine counts
 * frames over each interval of frequency seconds of real time. Update keeps a smoothed frame time,
 * and OnGUI refreshes the shown milliseconds once per interval.
 */
using UnityEngine;
using System.Collections;

public class FPSLabel : MonoBehaviour 
{

	public float frequency = 0.5F;
	
	private float delayCurrent = 0F;
	private float deltaTime = 0F;
	private int framesPerSecond;
	float timeCurrent;
	GUIStyle style;
	Rect rect;


	void Start(){
		StartCoroutine(FPS());

		int w = Screen.width;
		int h = Screen.height;
		
		style = new GUIStyle();
		
		// Sizes use integer percentages of screen height. On a 1080-pixel screen the rect is 21
		// pixels tall and the font is 43.
		rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 4 / 100;
		style.normal.textColor = new Color (0.0f, 1.0f, 0.0f, 1.0f);
	}

	private IEnumerator FPS() 
	{
		for(;;)
		{
			float time = Time.realtimeSinceStartup;
			int lastFrameCount = Time.frameCount;
			//Wait for approx sample frequency
            yield return new WaitForSeconds(frequency);
			time = Time.realtimeSinceStartup - time;
			// For example, 30 frames in 0.5 seconds gives 60 fps.
			framesPerSecond = Mathf.RoundToInt((Time.frameCount - lastFrameCount) / time);
			// One update of framerate based on sample frequency.
		}
	}


	void Update() 
	{
		delayCurrent -= Time.deltaTime;
		// This is an exponential moving average in which each new frame carries a weight of 0.1.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		// OnGUI may run several times per frame, so the countdown keeps the shown milliseconds
		// steady between refreshes.
		if (delayCurrent <= 0) 
		{
			timeCurrent = (deltaTime * 1000.0F);
			delayCurrent = frequency;
		}

		string text = string.Format("{0:0.0} ms ({1:0.} fps)", timeCurrent, framesPerSecond);
		GUI.Label(rect, text, style);
	}
}
