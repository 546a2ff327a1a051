/*
 * Switches between named child animations so only one is shown at a time. Awake indexes them by
 * GameObject name, hides them all and starts Idle. Make returns how long the chosen animation has
 * left to play.
 */
using UnityEngine;
using GAF.Core;
using System.Collections.Generic;

public class Choreographer : MonoBehaviour
{
	public GameObject[] figures;
	
	private GameObject figureCurrent;
	
	private Dictionary<string, GameObject> figuresDict = new Dictionary<string, GameObject>();
	
	protected void Awake()
	{
        for (int i = 0, imax = figures.Length; i<imax; i++)
        {
            // Dictionary.Add throws if two figures have the same name.
            figuresDict.Add(figures[i].name, figures[i]);
			figures[i].SetActive(false);
        }
		Make("Idle");
	}

	public float Make(string name, bool fastForward = false)
	{
		float animationTime = -1;
		
		GameObject figure = null;
		if (IsCanMake(name))
		{
			figure = figuresDict[name];
		}
		
		if (figureCurrent != null && figureCurrent != figure)
		{
			figureCurrent.SetActive(false);
		}
		
		if (figure != null)
		{
			figureCurrent = figure;
			GAFMovieClip mc = figureCurrent.GetComponent<GAFMovieClip>();
			if (mc != null)
			{
				uint frame = fastForward ? mc.currentSequence.endFrame : mc.currentSequence.startFrame;
				// A looping clip that is already active is left running rather than restarted.
				if (mc.getAnimationWrapMode() != GAFWrapMode.Loop || !figureCurrent.activeInHierarchy)
				{
					mc.gotoAndPlay(frame);
					figureCurrent.SetActive(true);
				}
				// This is the number of seconds until the sequence ends. For example, start 1 and
				// end 31 at 30 fps gives 1 s, and fastForward gives 0. A result of -1 means there
				// was no clip or the name was unknown.
				animationTime = (mc.currentSequence.endFrame - frame) / (float)mc.settings.targetFPS;
			}
			else
			{
				figureCurrent.SetActive(true);
			}
		}
		else
		{
			Debug.LogWarning(string.Format("Choreographer can't make '{0}'", name));
		}
		
		return animationTime;
	}
	
	public bool IsCanMake(string name)
	{
		return figuresDict.ContainsKey(name);
	}
}
