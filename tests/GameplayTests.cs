/*
 * These tests cover Gameplay, the tappable and pausable object behind an act, together with the
 * level's pause and help controls. AddBoxed gives a gameplay a 2 by 1 collider. That collider is
 * switched on while the gameplay plays, and help flashes are sized to it. The tests drive objects
 * through Play, Pause and Complete, fake taps, key presses and frames. They then check statuses,
 * transforms, spawned SpriteRenderers, time scale, music volume and the cursor.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : MonologTest
{
	static Gameplay AddBoxed(string name)
	{
		Gameplay gameplay = Add<Gameplay>(name);
		// The collider is off until the gameplay plays, and goes off again on pause or completion.
		gameplay.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
		return gameplay;
	}

	[Fact]
	public void GameplayPlaysDecorPausesAndCompletesWithSoundAndCallback()
	{
		Gameplay chest = null, sparkle = null;
		GameDirector director = null;
		BuildLevel(() => {
			sparkle = Add<Gameplay>("Sparkle");
			chest = AddBoxed("Chest");
			// Decor objects follow the chest: they start when it plays and pause with it.
			chest.decor = new Object[] { sparkle.gameObject };
			chest.completeSound = new AudioClip { name = "done" };
			director = Add<GameDirector>("Director");
			director.acts = new Object[] { chest.gameObject };
		});
		Collider2D collider = chest.GetComponent<Collider2D>();
		Assert.False(collider.enabled);
		director.Play(null, null);
		Assert.True(collider.enabled);
		Assert.Equal(Gameplay.Status.InProcess, sparkle.GameplayStatus);

		// Pausing the director reaches its current act and that act's decor, and disables both the
		// collider and the component.
		director.Pause();
		Assert.Equal(Gameplay.Status.Pause, chest.GameplayStatus);
		Assert.Equal(Gameplay.Status.Pause, sparkle.GameplayStatus);
		Assert.False(collider.enabled || chest.enabled);

		director.Play(null, null);
		chest.Play(null, null);
		// Completing the only act completes the director and plays the complete sound at volume
		// 0.5.
		chest.Complete();
		Assert.Equal(Gameplay.Status.Complete, director.GameplayStatus);
		Assert.False(collider.enabled);
		Assert.Contains(("done", 0.5f), EngineHost.SoundsPlayed);
	}

	[Fact]
	public void TapFeedbackScalesShakesOrFlashesOnlyWhileInProcessAndAnswersEachLaterTap()
	{
		Gameplay drum = null, bell = null, lamp = null;
		BuildLevel(() => {
			Add<SpriteRenderer>("TouchHelper");
			drum = AddBoxed("Drum");
			drum.feedbackMode = Gameplay.FeedbackMode.Scale;
			bell = AddBoxed("Bell");
			bell.feedbackMode = Gameplay.FeedbackMode.Vibration;
			bell.transform.position = new Vector3(1f, 2f, 3f);
			lamp = AddBoxed("Lamp");
			lamp.feedbackMode = Gameplay.FeedbackMode.Lightning;
		});
		// A tap before Play gives no feedback, so the scale stays one.
		drum.GetComponent<TouchScript.Gestures.TapGesture>().Tap();
		Frames(2);
		Assert.Equal(Vector3.one, drum.transform.localScale);

		drum.Play(null, null);
		bell.Play(null, null);
		lamp.Play(null, null);
		// Two rounds check that the feedback fully ends and that a later tap starts it again.
		for (int tap = 0; tap < 2; tap++)
		{
			drum.GetComponent<TouchScript.Gestures.TapGesture>().Tap();
			bell.GetComponent<TouchScript.Gestures.TapGesture>().Tap();
			lamp.GetComponent<TouchScript.Gestures.TapGesture>().Tap();
			// Within 3 frames each mode shows: the drum is enlarged, the bell has moved off its
			// place and the lamp has one child SpriteRenderer.
			Frames(3);
			Assert.True(drum.transform.localScale.x > 1f);
			Assert.NotEqual(new Vector3(1f, 2f, 3f), bell.transform.position);
			Assert.Single(lamp.GetComponentsInChildren<SpriteRenderer>());
			// After 70 more frames, about 1.17 s, all three are restored and the lamp's flash is
			// removed.
			Frames(70);
			Assert.Equal(Vector3.one, drum.transform.localScale);
			Assert.Equal(new Vector3(1f, 2f, 3f), bell.transform.position);
			Assert.Empty(lamp.GetComponentsInChildren<SpriteRenderer>());
		}
	}

	[Fact]
	public void AppearAndVanishStagesFadeTheObjectInAndOut()
	{
		SpriteRenderer ghost = null;
		BuildLevel(() => {
			ghost = Add<SpriteRenderer>("Ghost");
			ghost.gameObject.AddComponent<Gameplay>();
		});
		CutsceneDesc.Stage appear = Stage("Ghost", "Appear", CutsceneDesc.StageIteration.WaitForSec);
		appear.Vector = new Vector2(0.5f, 0.5f);
		appear.Duration = 1.5f;
		CutsceneDesc.Stage vanish = Stage("Ghost", "Vanish");
		vanish.Vector = new Vector2(0.25f, 0f);
		player.Play(Cutscene("Haunt", appear, vanish));
		// After 31 frames (about 0.52 s) the alpha is mid-fade. By 91 frames the 1.5 s wait is
		// over and the alpha is full. The Vanish stage then reaches zero within 30 frames and
		// deactivates the object.
		Frames(31);
		Assert.InRange(ghost.color.a, 0.4f, 0.6f);
		Frames(60);
		Assert.Equal(1f, ghost.color.a);
		Frames(30);
		Assert.Equal(0f, ghost.color.a);
		Assert.False(ghost.gameObject.activeSelf);
	}

	[Fact]
	public void HelpFlashesOverEachGameplayInProcessOnceAtATimeWhileGameplayIsOn()
	{
		Gameplay chest = null, idle = null;
		BuildLevel(() => {
			Add<SpriteRenderer>("TouchHelper");
			chest = AddBoxed("Chest");
			// The flash is expected at the collider's centre, which this offset shifts by 0.5, and
			// at its 2 by 1 size.
			chest.GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0f);
			idle = AddBoxed("Idle");
			helpButton.gameObject.AddComponent<HelpButton>();
		});
		Frames(1);
		chest.Play(null, null);
		// Both the space key and the help button ask for help. Only one helper appears, so a
		// second request while one is showing adds nothing.
		EngineHost.PressKey("space");
		Frames(1);
		helpButton.GetComponent<HelpButton>().OnClicked();
		SpriteRenderer[] helpers = chest.GetComponentsInChildren<SpriteRenderer>();
		Assert.Single(helpers);
		Assert.Equal(new Vector3(2f, 1f, 1f), helpers[0].transform.localScale);
		Assert.Equal(chest.transform.position + new Vector3(0.5f, 0f, 0f), helpers[0].transform.position);
		// Idle was never played, so it gets no flash.
		Assert.Empty(idle.GetComponentsInChildren<SpriteRenderer>());

		Frames(70);
		Assert.Empty(chest.GetComponentsInChildren<SpriteRenderer>());
		// A tap-waiting cutscene turns gameplay off, so the space key now shows no help.
		player.Play(Cutscene("Wait", Stage(null, null, CutsceneDesc.StageIteration.WaitForTap)));
		EngineHost.PressKey("space");
		Frames(1);
		Assert.Empty(chest.GetComponentsInChildren<SpriteRenderer>());
	}

	[Fact]
	public void PauseStopsTimeQuietensMusicBlocksGoalAndResumeRestoresAll()
	{
		BuildLevel(() => conductor.Volume = 0.6f);
		Frames(1);
		AudioSource music = conductor.GetComponent<AudioSource>();
		// A volume of 0.6 plays at 0.3 while running; a pause drops it to 0.1.
		Assert.Equal(0.3f, music.volume, 3);

		pauseButton.OnClicked();
		Frames(1);
		Assert.True(pauseButton.pauseCurtain.enabled);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.1f, music.volume, 3);
		// A pause also blocks the goal, disables the help button and resets the cursor to Usual.
		Assert.True(goal.IsBlock() && !helpButton.interactable);
		Assert.Equal(CustomCursor.CursorState.Usual, CustomCursor.GetState());

		pauseButton.OnClicked();
		Frames(1);
		Assert.False(pauseButton.pauseCurtain.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.3f, music.volume, 3);
		Assert.True(!goal.IsBlock() && helpButton.interactable && pauseButton.IsEnabledGameplay);

		// With fullscreen gameplay set, a pause and a resume still leave the goal blocked and help
		// off, though gameplay stays enabled.
		pauseButton.SetFullscreenGameplay(true);
		pauseButton.OnClicked();
		pauseButton.OnClicked();
		Assert.True(goal.IsBlock() && !helpButton.interactable && pauseButton.IsEnabledGameplay);
	}

	[Fact]
	public void PauseDuringCutsceneHoldsItsWaitAndResumeKeepsGameplayOff()
	{
		BuildMonologLevel();
		player.Play(Cutscene("Wait", Say(2001, CutsceneDesc.StageIteration.WaitForSec, 0.5f), Stage("Monolog", "ShutUp")));
		Frames(1);
		pauseButton.OnClicked();
		// The time scale is 0 while paused, so the 0.5 s wait still holds after 60 frames.
		Frames(60);
		Assert.True(player.IsPlaying);

		pauseButton.OnClicked();
		// Resuming inside a cutscene keeps gameplay off and the goal blocked.
		Assert.False(pauseButton.IsEnabledGameplay);
		Assert.True(goal.IsBlock());
		// As the monologue's line left it, not as gameplay off would set it.
		Assert.Equal(CustomCursor.CursorState.Usual, CustomCursor.GetState());
		// After the resume, 40 frames (about 0.67 s) let the wait run out.
		Frames(40);
		Assert.False(player.IsPlaying);
	}
}
