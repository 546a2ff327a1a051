/*
 * Writes play-history events to the Unity log, each as what happened, what it names (a gameplay's
 * name or a text id) and Time.time.
 */
using UnityEngine;

/// <summary>
/// The play history: each event is logged with what it names.
/// </summary>
public static class Historian
{
	public static void GameplayStart(Gameplay gameplay)
	{
		Write("gameplay start", gameplay.name);
	}

	public static void GameplayFinish(Gameplay gameplay)
	{
		Write("gameplay finish", gameplay.name);
	}

	public static void MonologSay(int textId)
	{
		Write("monolog say", textId);
	}

	public static void MonologClick(int textId)
	{
		Write("monolog click", textId);
	}

	public static void BubblePrint(int textId)
	{
		Write("bubble print", textId);
	}

	public static void BubbleClick(int textId)
	{
		Write("bubble click", textId);
	}

	static void Write(string happening, object what)
	{
		// With text id 2001 at 1.5 s, this gives: History: monolog say '2001' at 1.50.
		Debug.LogFormat("History: {0} '{1}' at {2:0.00}", happening, what, Time.time);
	}
}
