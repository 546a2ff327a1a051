using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's controller: it keeps the scene's gameplays to show help over them, and plays the
/// level's director on Start, from the act that a SceneManager load asked for.
/// </summary>
public class SceneController : MonoBehaviour
{
	public GameDirector gameDirector;

	List<Gameplay> gameplays = new List<Gameplay>();

	public void AddGameplay(Gameplay gameplay)
	{
		gameplays.Add(gameplay);
	}

	public void ShowHelp()
	{
		for (int i = 0, count = gameplays.Count; i < count; i++)
		{
			gameplays[i].DoHelp();
		}
	}

	void Start()
	{
		if (gameDirector != null)
		{
			// The acts before the loaded act are fast-forwarded.
			if (SceneManager.instance != null && 0 < SceneManager.instance.fastForwardToAct)
			{
				gameDirector.skipCount = SceneManager.instance.fastForwardToAct;
			}
			gameDirector.Play(null, null);
		}
	}
}
