/*
 * Cutscene playback is tested through a monologue. MonologTest builds a level holding a Monolog
 * with its holder and Text. Its Say helper makes a stage that runs the monologue's "Say" act with
 * a localized text ID. Each test plays a cutscene, either through a director or straight on the
 * global player, steps frames at 1/60 s and taps the screen collider. It then checks the shown
 * text, whether the player is still playing and whether gameplay is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level with a monologue to show what the cutscenes' stages do.</summary>
public abstract class MonologTest : GameTest
{
	protected Monolog monolog;

	/// <summary>
	/// build runs inside the level's build, after monolog is set, so it may refer to monolog; null
	/// adds nothing more.
	/// </summary>
	protected void BuildMonologLevel(System.Action build = null)
	{
		BuildLevel(() => {
			monolog = Add<Monolog>("Monolog");
			monolog.holder = new GameObject("Monolog Text");
			monolog.textHolder = monolog.holder.AddComponent<Text>();
			if (build != null)
			{
				build();
			}
		});
	}

	/// <summary>
	/// duration is zero unless given; only the timed iterations WaitForSec and WaitForSecOrTap make
	/// use of it.
	/// </summary>
	protected static CutsceneDesc.Stage Say(int textId, CutsceneDesc.StageIteration iteration, float duration = 0f)
	{
		CutsceneDesc.Stage stage = Stage("Monolog", "Say", iteration);
		stage.LocalizationTextID = textId;
		stage.Duration = duration;
		return stage;
	}
}

public class CutsceneTests : MonologTest
{
	[Fact]
	public void CutsceneActWaitsForTapWithGameplayOffThenReportsToItsDirector()
	{
		GameDirector director = null;
		BuildMonologLevel(() => {
			director = Add<GameDirector>("Director");
			// No Play call is made here: once the director is set on sceneController, it starts
			// within the first frames.
			director.acts = new Object[] { Cutscene("Intro", Say(2001, CutsceneDesc.StageIteration.WaitForTap), Stage("Monolog", "ShutUp")) };
			sceneController.gameDirector = director;
		});
		Frames(3);
		Assert.Equal("Long ago, in a tavern by the road, a jester was looking for work.", monolog.textHolder.text);
		Assert.True(player.IsPlaying);
		// Gameplay stays off while the tap-waiting stage holds, and comes back on once the
		// cutscene ends.
		Assert.False(pauseButton.IsEnabledGameplay);
		Assert.Equal(Gameplay.Status.InProcess, director.GameplayStatus);

		screenTap.Tap();
		Frames(1);
		Assert.False(monolog.holder.activeSelf);
		Assert.True(pauseButton.IsEnabledGameplay);
		Assert.Equal(Gameplay.Status.Complete, director.GameplayStatus);
	}

	[Fact]
	public void StagesWaitForSecondsSecondsOrTapActEndAndFrame()
	{
		BuildMonologLevel();
		CutsceneDesc.Stage actStage = Say(2003, CutsceneDesc.StageIteration.WaitForAct);
		player.Play(Cutscene("Waits", Say(2001, CutsceneDesc.StageIteration.WaitForSec, 1f),
			Say(2002, CutsceneDesc.StageIteration.WaitForSecOrTap, 10f), actStage,
			Stage("Monolog", "ShutUp", CutsceneDesc.StageIteration.WaitForFrame)));
		// 30 frames at 1/60 s is half a second, short of the first stage's 1 s, so this tap does
		// not move it on and 2001 is still shown.
		Frames(30);
		screenTap.Tap();
		Frames(1);
		Assert.Equal(ClerkGame.GetText(2001), monolog.textHolder.text);
		// 31 more frames make 61 in all, just past 1 s, and the player reaches the second stage.
		Frames(31);
		Assert.Equal(ClerkGame.GetText(2002), monolog.textHolder.text);

		// The tap ends the WaitForSecOrTap stage long before its 10 s.
		screenTap.Tap();
		Frames(30);
		Assert.Equal(ClerkGame.GetText(2003), monolog.textHolder.text);
		// A WaitForAct stage holds until OnActEnded is given that stage's tag.
		player.OnActEnded("Monolog");
		Frames(1);
		Assert.False(monolog.holder.activeSelf);
		// A ShutUp stage with WaitForFrame hides the holder at once but keeps the player busy for
		// one more frame.
		Assert.True(player.IsPlaying);
		Frames(1);
		Assert.False(player.IsPlaying);
	}

	[Fact]
	public void FastForwardRunsEveryStageInPlayAndGameStageGrantsAchievement()
	{
		BuildMonologLevel(() => sceneController.gameObject.AddComponent<SteamScript>());
		CutsceneDesc.Stage achieve = Stage("Game", "Achieve", CutsceneDesc.StageIteration.WaitForTap);
		achieve.String = "1";
		// Skipped over a cutscene still waiting on its timer; an object not in the scene is passed by.
		player.Play(Cutscene("Waiting", Say(2002, CutsceneDesc.StageIteration.WaitForSec, 10f)));
		Frames(1);
		// Fast-forward must finish every stage, tap and timer waits included, inside Play itself.
		// The 5 s timeout makes a hang fail the test instead of blocking it. The unknown "Nobody"
		// tag is only logged.
		Assert.True(System.Threading.Tasks.Task.Run(() => player.Play(Cutscene("Skipped", Stage("Nobody", "Say"),
			Say(2001, CutsceneDesc.StageIteration.WaitForTap), achieve,
			Stage("Monolog", "ShutUp", CutsceneDesc.StageIteration.WaitForSec)), true)).Wait(5000));
		Assert.Contains("Object 'Nobody' not found", log);
		Assert.False(player.IsPlaying);
		Assert.Equal(ClerkGame.GetText(2001), monolog.textHolder.text);
		Assert.False(monolog.holder.activeSelf);
		bool achieved;
		// The Game/Achieve stage with String "1" should have set this achievement.
		Steamworks.SteamUserStats.GetAchievement("RESPONSIBILITY_STOOL", out achieved);
		Assert.True(achieved);
		Assert.True(pauseButton.IsEnabledGameplay);
	}
}
