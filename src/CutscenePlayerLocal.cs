/*
 * Plays a CutsceneDesc as an ordered list of stages, stepping once per frame from Update, or all
 * at once inside Play when fast-forward is on. Each step first ends the current wait: one frame, a
 * tap, a time limit, or tagged acts reporting back through OnActEnded. It then runs stages until
 * one sets a new wait or the list runs out. A stage tagged "Game" triggers an achievement, and any
 * other tag names a scene object that is sent the stage's act as a message. Once the last stage
 * has run and nothing is waiting, the player clears its cutscene, fires the callback and calls the
 * descriptor's Complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutscenePlayerLocal : MonoBehaviour
{
	public System.Action callBackAllActsComplete;

	public Goal goal;

	private List<string> waitForTags = new List<string>();
    protected bool isGlobal = false;

	private CutsceneDesc cutscene;
	private int stageIndex;

	private CutsceneDesc.StageIteration iteration;
	private float waitForTime;

	private bool isClicked;
	
	private PauseButton pauseButton;
    
    private bool isFastForward;

    public bool IsPlaying
    {
        get { return cutscene != null;  }
    }

    public CutsceneDesc Cutscene
    { 
        get { return cutscene; }
    }

    public void Play(CutsceneDesc cutscene, bool fastForward = false)
    {
        this.isFastForward = fastForward;
        this.cutscene = cutscene;
        stageIndex = 0;
        iteration = CutsceneDesc.StageIteration.DontWait;
        waitForTags.Clear();
        // Play needs a scene object named "Pause Button" with a PauseButton component, because
        // GetComponent on a null Find result throws.
        pauseButton = GameObject.Find("Pause Button").GetComponent<PauseButton>();
        if (isGlobal)
        {
            pauseButton.SetEnabledGameplay(false);
        }
        // In fast-forward every stage is forced to DontWait, so the whole cutscene runs inside
        // this loop, which ends when completion clears isFastForward.
        while (isFastForward)
        {
            DoStep();
        }
        if (goal != null)
        {
            goal.Hide();
        }
    }

	public void OnClicked()
	{
        if (!isFastForward)
        {
            isClicked = true;
        }
	}

	void DoStep()
    {
		// The click is used up on every step, even when the current wait ignores taps, so a tap
		// during a WaitForSec stage is lost.
		bool isClickedOrFastForward = isClicked || isFastForward;
		isClicked = false;

		if (!IsPlaying) {
			return;
		}

		switch (iteration) {
		case CutsceneDesc.StageIteration.WaitForFrame:
            iteration = CutsceneDesc.StageIteration.DontWait;
			break;
		case CutsceneDesc.StageIteration.WaitForTap:
		case CutsceneDesc.StageIteration.WaitForSecOrTap:
			if (isClickedOrFastForward) {
				iteration = CutsceneDesc.StageIteration.DontWait;
			}
			break;
		case CutsceneDesc.StageIteration.WaitForAct:
			if (waitForTags.Count == 0) {
                iteration = CutsceneDesc.StageIteration.DontWait;
			}
			break;
		default:
			break;
		}

		// Time is checked apart from taps, so WaitForSecOrTap ends on whichever comes first. For
		// example, Duration 2 set at Time.time 10 gives waitForTime 12, and the wait ends on the
		// first step after 12.
		switch (iteration) {
		case CutsceneDesc.StageIteration.WaitForSec:
		case CutsceneDesc.StageIteration.WaitForSecOrTap:
			if (Time.time > waitForTime) {
				iteration = CutsceneDesc.StageIteration.DontWait;
			}
			break;
		default:
			break;
		}

		// Stages with no wait run back to back within the same frame.
		while (iteration == CutsceneDesc.StageIteration.DontWait && stageIndex < cutscene.Stages.Count) {
			var stage = cutscene.Stages[stageIndex];
			++stageIndex;

			if ( !string.IsNullOrEmpty(stage.Tag) ) {

				// Game
				if ("Game" == stage.Tag) {
					switch (stage.Act) {
					case "Achieve":
						int achievementIndex = -1;
						var achievementsRecognised = int.TryParse(stage.String, out achievementIndex);
						if (achievementsRecognised) {
							AchievementsManager.DoAchievement((AchievementsManager.Achievement)achievementIndex);
						} else {
							Debug.LogErrorFormat("Achievement index '{0}' is not recognise", stage.String);
						}
						// An achievement stage skips the object lookup and never sets a wait of
						// its own.
						continue;
					default:
						Debug.LogErrorFormat("Command '{0}' for Game not found", stage.Act);
						// An unknown Game act is only logged, and execution falls through to look
						// up an object named "Game".
						break;
					}
				}

				// Objects
				var obj = GameObject.Find(stage.Tag);
				// A missing object is logged and its stage skipped, wait included.
				if (null == obj) {
					Debug.LogError(string.Format("Object '{0}' not found", stage.Tag));
					continue;
				}
                obj.SendMessage(stage.Act, new EventArgs(stage, isFastForward));

			} else {
				switch (stage.Iteration) {
				case CutsceneDesc.StageIteration.WaitForAct:
					Debug.LogError("Empty act wait for act");
					break;
				default:
					break;
				}
			}

            if (isFastForward)
            {
                iteration = CutsceneDesc.StageIteration.DontWait;
            }
            else
            {
                iteration = stage.Iteration;
                switch (iteration)
                {
                    case CutsceneDesc.StageIteration.WaitForAct:
                        // One entry is added per waiting stage. Remove in OnActEnded drops a
                        // single occurrence, so two stages with the same tag need two reports.
                        waitForTags.Add(stage.Tag);
                        break;
                    case CutsceneDesc.StageIteration.WaitForSec:
                    case CutsceneDesc.StageIteration.WaitForSecOrTap:
                        waitForTime = Time.time + stage.Duration;
                        break;
                    default:
                        break;
                }
            }
        }

        if ((stageIndex == cutscene.Stages.Count) && iteration == CutsceneDesc.StageIteration.DontWait)
        {
            CutsceneDesc completedCutscene = cutscene;
            if (stageIndex == cutscene.Stages.Count)
            {
                cutscene = null;
                if (isGlobal)
                {
                    pauseButton.SetEnabledGameplay(true);
                }
                if (callBackAllActsComplete != null)
                {
                    callBackAllActsComplete.Invoke();
                }
            }
            // Complete is called on the saved reference because the field is already null by this
            // point, and it runs after the callback.
            completedCutscene.Complete();
            isFastForward = false;
		}
	}

	void Update()
    {
        // Fast-forward steps are driven synchronously by Play, so Update must not step as well.
        if (!isFastForward)
        {
            DoStep();
        }
	}

	public void OnActEnded(string tag) {
		waitForTags.Remove(tag);
	}
}
