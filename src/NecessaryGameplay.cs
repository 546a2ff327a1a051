/*
 * Completes once its child gameplays have. onPlay plays each child with this object's name and
 * NecessaryActComplete as the callback, and each child's completion checks whether every child is
 * Complete. onNecessaryActComplete can be overridden to change that decision.
 */
using UnityEngine;

//-------------------------
public class NecessaryGameplay : Gameplay {
	[Header("Necessary Gameplay")]
	public Gameplay[] actions;

	public override void onPlay () {
		base.onPlay ();

		if (actions != null) {
			for (int i = 0, count = actions.Length; i < count; i++) {
				Gameplay action = actions [i];
				action.Play (this.name, "NecessaryActComplete", isFastForward);
			}
		}
	}

	public void NecessaryActComplete () {
		bool thatsAll = true;

		for (int i = 0, count = actions.Length; i < count; i++) {
			Gameplay action = actions [i];
			if (action.GameplayStatus != Status.Complete) {
				thatsAll = false;
				break;
			}
		}

		if (onNecessaryActComplete (thatsAll)) {
			Complete ();
		}
	}

	public virtual bool onNecessaryActComplete (bool thatsAll) {
		return thatsAll;
	}
}
