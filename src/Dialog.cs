using UnityEngine;

/// <summary>
/// A scene object's dialog: its cutscene makes the characters speak on the global player, and its
/// end is reported to the caller like any act.
/// </summary>
public class Dialog : MonoBehaviour, IAct
{
	public CutsceneDesc dialog;

	public void ResetState()
	{
		dialog.ResetState();
	}

	public void Pause()
	{
		dialog.Pause();
	}

	public void Play(string callbackObject, string callbackFunction, bool fastForward = false)
	{
		dialog.Play(callbackObject, callbackFunction, fastForward);
	}

	public string GetName()
	{
		return name;
	}
}
