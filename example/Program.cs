/*
 * Builds a small level in code through EngineHost.BuildScene and then drives it by hand. Each
 * Frame call runs one engine frame and prints the acts the director has moved past. Taps and pan
 * steps stand in for a player. The fields are set inside the build callback, so they are in place
 * before any Awake, and the locals it assigns are read once it returns. The screen's TapGesture is
 * wired to CutscenePlayer.Instance.OnClicked, so a tap moves the running cutscene on.
 */
using System;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for one small level: builds the scene from the game's classes, setting
/// their fields as the editor would, then runs frames and feeds a tap and a drag.
/// </summary>
static class Program
{
	static GameDirector director;
	static int actsCompleted;

	static void Main()
	{
		TapGesture screenTap = null;
		SimplePanGesture stoolPan = null;
		Text monologText = null;
		GameObject stool = null;
		GameObject table = null;

		// The callback runs inside BuildScene, before it returns, so the captured locals are
		// already set when the tap handler is hooked up below.
		EngineHost.BuildScene(() => {
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("Conductor").AddComponent<Conductor>();

			// While gameplay is off, a screen-wide collider catches the taps that move a cutscene on.
			PauseButton pauseButton = new GameObject("Pause Button").AddComponent<PauseButton>();
			pauseButton.pauseCurtain = new GameObject("Pause Curtain").AddComponent<Image>();
			GameObject screen = new GameObject("Screen Tap");
			pauseButton.pauseCollider = screen.AddComponent<BoxCollider2D>();
			screenTap = screen.AddComponent<TapGesture>();
			pauseButton.goal = new GameObject("Goal").AddComponent<Goal>();
			pauseButton.HelpButton = new GameObject("Help Button").AddComponent<Button>();

			new GameObject("CutscenePlayer").AddComponent<CutscenePlayer>();
			Monolog monolog = new GameObject("Monolog").AddComponent<Monolog>();
			monolog.holder = new GameObject("Monolog Text");
			monologText = monolog.textHolder = monolog.holder.AddComponent<Text>();

			CutsceneDesc intro = ScriptableObject.CreateInstance<CutsceneDesc>();
			intro.name = "Intro";
			intro.Stages.Add(new CutsceneDesc.Stage { Tag = "Monolog", Act = "Say", LocalizationTextID = 2001, Iteration = CutsceneDesc.StageIteration.WaitForTap });
			intro.Stages.Add(new CutsceneDesc.Stage { Tag = "Monolog", Act = "ShutUp" });

			stool = new GameObject("Stool");
			stool.AddComponent<BoxCollider2D>();
			stoolPan = stool.AddComponent<SimplePanGesture>();
			table = new GameObject("Table");
			table.transform.position = new Vector3(4f, 0f, 0f);
			table.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
			stool.AddComponent<DragAndDrop>().targetPosition = table;

			director = new GameObject("Director").AddComponent<GameDirector>();
			director.acts = new UnityEngine.Object[] { intro, stool };
			new GameObject("SceneController").AddComponent<SceneController>().gameDirector = director;
		});
		screenTap.Tapped += (sender, e) => CutscenePlayer.Instance.OnClicked();

		// The first frame runs every Start, and SceneController's Start is where the director is
		// played.
		Frame();
		Console.WriteLine("Monologue: " + monologText.text);

		screenTap.Tap();
		Frame();

		Console.WriteLine("Dragging the stool to the table");
		stoolPan.Begin(stool.transform.position);
		stoolPan.MoveTo(new Vector3(2f, 0.5f, 0f));
		Frame();
		// The pan ends at (4.2, 0, 0). That is 0.2 from the table's centre, inside its 2-by-2 box,
		// whose half-width is 1.
		stoolPan.MoveTo(table.transform.position + new Vector3(0.2f, 0f, 0f));
		stoolPan.End();
		Frame();

		Console.WriteLine("Director: " + director.GameplayStatus);
	}

	static void Frame()
	{
		EngineHost.Frame();
		// The loop catches up one act at a time, so two acts that end in the same frame both
		// print, in order.
		for (; actsCompleted < director.GetCurrentActIndex(); actsCompleted++)
		{
			Console.WriteLine("Act complete: " + director.acts[actsCompleted].name);
		}
	}
}
