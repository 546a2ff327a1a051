/*
 * Draws text each GUI pass as a label two-thirds of the screen wide, centred on the object's
 * screen position.
 */
using UnityEngine;

public class Intro_Text : MonoBehaviour
{
	public string text = " ";
	public GUIStyle style;
	
	void OnGUI()
	{
		GUI.skin.label = style;
		
		Vector3 labelPosition = Camera.main.WorldToScreenPoint(transform.position);
		
		GUI.Label(new Rect(labelPosition.x - Screen.width / 3, Screen.height - labelPosition.y, Screen.width / 1.5f, 300), text);
	}
}
