/*
 * Shows a monolog line, looked up by its TextID, in a speech holder and logs each line said or
 * clicked to Historian.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

//--------------------
public class Monolog : MonoBehaviour
{
	public Text textHolder;
	public GameObject holder;

	public AudioClip soundTap;

	int textId;

	void Awake () {
		holder.SetActive (false);
	}

	public void Say (EventArgs args) {
		// A nonzero id means a line is still showing, so replacing it counts as a tap on the old
		// line. ShutUp sets the id back to 0.
		if (textId != 0) {
			Sound.Instance.Play (soundTap);
			Historian.MonologClick (textId);
		}

		textId = args.TextID;

		string text = ClerkGame.GetText (textId);

		Historian.MonologSay (textId);

		// Empty text leaves the holder as it was, either hidden or showing the previous line.
		if (false == string.IsNullOrEmpty (text)) {
			holder.SetActive (true);

			textHolder.text = text;
		}

		CustomCursor.SetState (CustomCursor.CursorState.Usual);
	}

	public void ShutUp (EventArgs args) {
		Sound.Instance.Play (soundTap);

		CustomCursor.SetState (CustomCursor.CursorState.Uninteractive);
		CustomCursor.SetIsInteractiveStatic (false);

		Historian.MonologClick (textId);

		textId = 0;

		holder.SetActive (false);
	}
}
