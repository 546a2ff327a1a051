/*
 * Plays one act chosen from actWays by nextActWay, which a stage sets from Vector.x through
 * SetNextActWay. The act is given this object's name and "ActComplete". When ActComplete runs with
 * no valid index, the director completes.
 */
using System;
using UnityEngine;

public class ForkGameDirector : Gameplay
{
	public UnityEngine.Object[] actWays;
	public int nextActWay;
	
	private IAct[] actWaysObj;

	protected void Awake()
	{
		base.Awake();
        ActFunctions.ConvertObjects(actWays, out actWaysObj, null);
		ResetState();
	}

	public override void onPlay ()
	{
        ActComplete();
	}

	public void SetNextActWay(EventArgs args)
	{
		// The cast truncates toward zero, so 1.9 selects act 1.
		nextActWay = (int)args.Vector.x;
	}

	private void ActComplete()
	{
		if (-1 < nextActWay && nextActWay < actWaysObj.Length) {
			var act = actWaysObj[nextActWay];
			// The index is reset before Play, so the next ActComplete call completes the director
			// instead of replaying the act.
			nextActWay = -1;
			act.ResetState ();
			act.Play (name, "ActComplete", isFastForward);		
		} else {
			Complete();
		}
	}
}
