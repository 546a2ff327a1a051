using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cutscene asset: stages that CutscenePlayerLocal steps through. Played as an act, it runs on the
/// global CutscenePlayer and reports its end to the caller.
/// </summary>
public class CutsceneDesc : ScriptableObject, IAct
{
	public enum StageIteration
	{
		DontWait,
		WaitForFrame,
		WaitForTap,
		WaitForSec,
		WaitForSecOrTap,
		WaitForAct
	}

	[Serializable]
	public class Stage
	{
		public string Tag;
		public string Act;
		public string String;
		public string Sound;
		public float Time;
		public float Duration;
		public int LocalizationTextID;
		public Vector2 Vector;
		public StageIteration Iteration;
	}

	public List<Stage> Stages = new List<Stage>();

	string callbackObject;
	string callbackFunction;

	/// <summary>
	/// Called by the player when the last stage is done; the callback is used once.
	/// </summary>
	public void Complete()
	{
		string target = callbackObject;
		string function = callbackFunction;
		callbackObject = callbackFunction = null;
		if (!string.IsNullOrEmpty(target) && !string.IsNullOrEmpty(function))
		{
			GameObject.Find(target).SendMessage(function);
		}
	}

	public void ResetState()
	{
	}

	public void Pause()
	{
	}

	public void Play(string callbackObject, string callbackFunction, bool fastForward = false)
	{
		this.callbackObject = callbackObject;
		this.callbackFunction = callbackFunction;
		CutscenePlayer.Instance.Play(this, fastForward);
	}

	public string GetName()
	{
		return name;
	}
}
