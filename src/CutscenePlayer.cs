/*
 * Exposes the last awakened player as the shared global CutscenePlayerLocal instance.
 */
using UnityEngine;

public class CutscenePlayer : CutscenePlayerLocal
{
	private static CutscenePlayerLocal instance;
	
	public static CutscenePlayerLocal Instance
	{
		get
		{
			return instance;
		}
	}
	
	protected void Awake()
	{
		instance = this;
		isGlobal = true;
	}
}
