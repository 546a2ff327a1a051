/*
 * Plays its acts in sequence from startIndex, giving each act its name and "ActComplete". Acts
 * below skipCount are played in fast-forward. If an act completes inside its own Play call,
 * ActComplete only sets playNext, and the loop in PlayAct starts the next act, which avoids nested
 * calls. After the last act the director repeats from startIndex if isRepeated, and otherwise
 * completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDirector : Gameplay
{
	[Header("Game Director")]
	public int startIndex;
	public int skipCount;

	public UnityEngine.Object[] acts;
    public bool isRepeated;

    private bool isSkip;

	private IAct[] actsArray;
	private int currentActIndex;
	private Dictionary<string, IAct> actDictionary = new Dictionary<string, IAct>();
	private bool playNext;
	private bool playing;

    public bool IsSkip { get { return isSkip;  } }

	protected void Awake()
	{
		base.Awake();
        ActFunctions.ConvertObjects(acts, out actsArray, actDictionary);
		ResetState();
	}

	private void PlayAct(int index)
	{
		if (0 <= index && index < actsArray.Length)
        {
			playNext = true;
			// The loop continues only while acts complete synchronously. Otherwise it exits, and a
			// later ActComplete call drives PlayAct.
			for (; 0 <= index && index < actsArray.Length && playNext;  index = currentActIndex) {
				playNext = false;
				actsArray[index].ResetState();
				bool fastForward = isFastForward || index < skipCount;
                // The cursor is restored on reaching the first act that is not skipped.
                if (index == skipCount && 0 < skipCount)
                {
                    CustomCursor.SetState(CustomCursor.CursorState.Usual);
                }
                playing = true;
				OnActStart();
                actsArray[index].Play(name, "ActComplete", fastForward);
				playing = false;
			}
			// The last act completed during its own Play: the director repeats or completes.
			if (playNext) {
				PlayAct(currentActIndex);
			}
        }
        else if (isRepeated)
        {
            for (int i = 0, count = actsArray.Length; i < count; ++i)
            {
                IAct act = actsArray[i];
                act.ResetState();
            }
            currentActIndex = startIndex;
            PlayAct(currentActIndex);
        }
        else
        {
			Complete();
        }
	}

	private void ActComplete()
	{
		OnActComplete();
		currentActIndex++;

        // In fast-forward, or when no act is currently inside Play, completion starts the next act
        // directly.
        if (playing && !isFastForward)
        {
            playNext = true;
        }
        else
        {
            PlayAct(currentActIndex);
        }
	}

	public override void onPlay ()
	{
        // Every act is reset, then play resumes at currentActIndex, which ResetState sets to
        // startIndex.
        if (actsArray != null && currentActIndex < actsArray.Length)
        {
            for (int i = 0, count = actsArray.Length; i < count; ++i)
            {
                IAct act = actsArray[i];
                act.ResetState();
            }
            PlayAct(currentActIndex);
        }
	}

    public override void onPause ()
	{
        if (actsArray != null && currentActIndex < actsArray.Length) {
            actsArray[currentActIndex].Pause();
        }
	}

	public override void ResetState ()
	{
		base.ResetState	();
		currentActIndex = startIndex;
	}

	public virtual void OnActStart() { }
	public virtual void OnActComplete() { }

	public int GetCurrentActIndex()
	{
		return currentActIndex;
	}
}
