/*
 * Keeps a three-state glowing-jar flag in Game: SetStarted marks it Started and SetClicked marks
 * it Clicked. TestGlowingJarStatus grants the DontTouchGlowBottle achievement if the flag is still
 * Started, then resets it to None.
 */
using System;
using UnityEngine;

//-------------------------------------
public class GlowingJar : MonoBehaviour
{
	public int GetGlowingJarStatus()
	{
		return Game.GetGlowingJarStatus ();
	}

	public void TestGlowingJarStatus (EventArgs args) {
		if (GetGlowingJarStatus() == (int)Status.Started)
		{
			AchievementsManager.DoAchievement (AchievementsManager.Achievement.DontTouchGlowBottle);
		}
		Reset ();
	}

	private enum Status
	{
		None,
		Started,
		Clicked
	}

	public void SetStarted (EventArgs args)
	{
		// Fast-forward writes the stored value back unchanged.
		if (args.fastForward) {
			int status = GetGlowingJarStatus ();
			Game.SetGlowingJarStatus (status);
		} else {
			Game.SetGlowingJarStatus((int)Status.Started);
		}
	}

	public void SetClicked (EventArgs args)
	{
		Game.SetGlowingJarStatus ((int)Status.Clicked);
	}

	void Reset ()
	{
		Game.SetGlowingJarStatus ((int)Status.None);
	}
}
