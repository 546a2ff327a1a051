using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TouchScript.Gestures;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine, in English; a message logged as an exception fails it.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly List<string> exceptions = new List<string>();

	protected PauseButton pauseButton;
	protected Conductor conductor;
	protected Goal goal;
	protected Button helpButton;
	protected CutscenePlayerLocal player;
	protected SceneController sceneController;
	protected TapGesture screenTap;

	protected GameTest()
	{
		EngineHost.Reset();
		Application.logMessageReceived += (text, stackTrace, type) => {
			log.Add(text);
			if (type == LogType.Exception)
			{
				exceptions.Add(text);
			}
		};
		ClerkGame.SetLanguage("en");
	}

	public void Dispose()
	{
		Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
	}

	/// <summary>
	/// Loads a level scene: camera, music, pause and help buttons with the screen-wide collider
	/// whose taps move cutscenes on, goal, global cutscene player and scene controller, and what
	/// build adds.
	/// </summary>
	protected void BuildLevel(Action build)
	{
		EngineHost.BuildScene(() => {
			new GameObject("Main Camera").AddComponent<Camera>();
			conductor = Add<Conductor>("Conductor");
			pauseButton = Add<PauseButton>("Pause Button");
			pauseButton.pauseCurtain = Add<Image>("Pause Curtain");
			pauseButton.pauseCollider = Add<BoxCollider2D>("Screen Tap");
			screenTap = pauseButton.pauseCollider.gameObject.AddComponent<TapGesture>();
			pauseButton.goal = goal = Add<Goal>("Goal");
			pauseButton.HelpButton = helpButton = Add<Button>("Help Button");
			player = Add<CutscenePlayer>("CutscenePlayer");
			sceneController = Add<SceneController>("SceneController");
			build();
		});
		screenTap.Tapped += (sender, e) => player.OnClicked();
	}

	protected static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	protected static void Frames(int count, float deltaTime = 1f / 60f)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame(deltaTime);
		}
	}

	protected static CutsceneDesc Cutscene(string name, params CutsceneDesc.Stage[] stages)
	{
		CutsceneDesc cutscene = ScriptableObject.CreateInstance<CutsceneDesc>();
		cutscene.name = name;
		cutscene.Stages.AddRange(stages);
		return cutscene;
	}

	protected static CutsceneDesc.Stage Stage(string tag, string act, CutsceneDesc.StageIteration iteration = CutsceneDesc.StageIteration.DontWait)
	{
		return new CutsceneDesc.Stage { Tag = tag, Act = act, Iteration = iteration };
	}

	/// <summary>
	/// A new start of the game with this language saved: the clerk's statics are as they start,
	/// nothing loaded and "ru" in place.
	/// </summary>
	protected static void StartGameWithSavedLanguage(string language)
	{
		Game.SetLanguage(language);
		BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(ClerkGame).GetField("Localization", statics).SetValue(null, new Dictionary<int, string>());
		typeof(ClerkGame).GetField("currentLanguage", statics).SetValue(null, "ru");
	}
}
