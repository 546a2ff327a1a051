using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API, and shuts it down when destroyed.
/// </summary>
public class SteamManager : MonoBehaviour
{
	public static bool Initialized { get; private set; }

	protected void Awake()
	{
		Initialized = SteamAPI.Init();
	}

	protected void OnDestroy()
	{
		if (Initialized)
		{
			SteamAPI.Shutdown();
			Initialized = false;
		}
	}
}
