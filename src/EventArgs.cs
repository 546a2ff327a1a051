/*
 * Copies one cutscene stage's values into the argument sent with the stage's act message, together
 * with the fast-forward flag.
 */
using System;
using UnityEngine;

public class EventArgs
{
	public string String;
	public string Sound;
	public float Time;
	public int TextID; // localization text string index
    public Vector2 Vector;
	public bool Notify; // use for some special game mechanick
    public bool fastForward;
	
	public EventArgs(CutsceneDesc.Stage stage, bool fastForward = false) {
		this.String = stage.String;
		this.Sound = stage.Sound;
		this.Time = stage.Time;
		this.TextID = stage.LocalizationTextID;
		this.Vector = stage.Vector;
		// Notify is true only for WaitForAct stages, the case where the player waits for an
		// OnActEnded call with the stage's tag.
		this.Notify = (stage.Iteration == CutsceneDesc.StageIteration.WaitForAct);
        this.fastForward = fastForward;
	}
}
