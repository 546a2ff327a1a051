/*
 * These tests cover the act sequencers. GameDirector runs its acts in order (cutscene, dialog,
 * gameplay and fork) and follows skipCount, startIndex and isRepeated. ForkGameDirector plays the
 * single way picked by nextActWay, which a cutscene stage can set. NecessaryGameplay completes
 * once all of its actions have. Progress comes from calling Complete on plain Gameplay objects and
 * reading GameplayStatus.
 */
using UnityEngine;
using Xunit;

public class DirectorTests : MonologTest
{
	[Fact]
	public void DirectorPlaysCutsceneDialogAndGameplayInOrderSkippingBelowSkipCount()
	{
		GameDirector director = null;
		Gameplay lever = null;
		BuildMonologLevel(() => {
			Dialog dialog = Add<Dialog>("Dialog");
			dialog.dialog = Cutscene("Talk", Say(2002, CutsceneDesc.StageIteration.WaitForTap));
			lever = Add<Gameplay>("Lever");
			// A fork with no way set ends during its own Play.
			ForkGameDirector fork = Add<ForkGameDirector>("Fork");
			// With no ways and nextActWay at -1 the fork has nothing to play, so it completes
			// during its own Play.
			fork.actWays = new Object[0];
			fork.nextActWay = -1;
			director = Add<GameDirector>("Director");
			director.acts = new Object[] { Cutscene("Intro", Say(2001, CutsceneDesc.StageIteration.WaitForTap)), dialog.gameObject, lever.gameObject, fork.gameObject };
			// skipCount 1 passes over the intro cutscene, so after two frames the dialog, at index
			// 1, already shows 2002.
			director.skipCount = 1;
			sceneController.gameDirector = director;
		});
		Frames(2);
		Assert.Equal(1, director.GetCurrentActIndex());
		Assert.Equal(ClerkGame.GetText(2002), monolog.textHolder.text);

		screenTap.Tap();
		Frames(1);
		Assert.Equal(2, director.GetCurrentActIndex());
		Assert.Equal(Gameplay.Status.InProcess, lever.GameplayStatus);

		// The lever completes, and the fork after it ends at once, so the whole director completes
		// within this call.
		lever.Complete();
		Assert.Equal(Gameplay.Status.Complete, director.GameplayStatus);
	}

	[Fact]
	public void RepeatedDirectorRestartsFromStartIndex()
	{
		GameDirector director = null;
		Gameplay first = null, second = null;
		BuildLevel(() => {
			first = Add<Gameplay>("First");
			second = Add<Gameplay>("Second");
			director = Add<GameDirector>("Director");
			director.acts = new Object[] { first.gameObject, second.gameObject };
			// startIndex 1 leaves the first act untouched. isRepeated sends the director back to
			// index 1 after its last act, so second is playing again and the director stays
			// InProcess.
			director.startIndex = 1;
			director.isRepeated = true;
		});
		director.Play(null, null);
		Assert.Equal(Gameplay.Status.NotStart, first.GameplayStatus);
		second.Complete();
		Assert.Equal(Gameplay.Status.InProcess, second.GameplayStatus);
		Assert.Equal(Gameplay.Status.InProcess, director.GameplayStatus);
	}

	[Fact]
	public void ForkPlaysTheWaySetByAStageThenEnds()
	{
		ForkGameDirector fork = null;
		Gameplay left = null, right = null;
		BuildLevel(() => {
			left = Add<Gameplay>("Left");
			right = Add<Gameplay>("Right");
			fork = Add<ForkGameDirector>("Fork");
			fork.actWays = new Object[] { left.gameObject, right.gameObject };
		});
		CutsceneDesc.Stage setWay = Stage("Fork", "SetNextActWay");
		// Vector.x of 1 picks way index 1 (right); the cutscene is fast-forwarded, so the way is
		// set before the fork plays.
		setWay.Vector = new Vector2(1f, 0f);
		player.Play(Cutscene("Choice", setWay), true);
		fork.Play(null, null);
		Assert.Equal(Gameplay.Status.NotStart, left.GameplayStatus);
		Assert.Equal(Gameplay.Status.InProcess, right.GameplayStatus);

		right.Complete();
		// Once its way completes, the fork resets nextActWay to -1 and completes too.
		Assert.Equal(-1, fork.nextActWay);
		Assert.Equal(Gameplay.Status.Complete, fork.GameplayStatus);
	}

	[Fact]
	public void NecessaryGameplayCompletesWhenAllItsActionsHave()
	{
		NecessaryGameplay necessary = null;
		Gameplay a = null, b = null;
		BuildLevel(() => {
			a = Add<Gameplay>("A");
			b = Add<Gameplay>("B");
			necessary = Add<NecessaryGameplay>("Necessary");
			necessary.actions = new[] { a, b };
		});
		necessary.Play(null, null);
		a.Complete();
		Assert.Equal(Gameplay.Status.InProcess, necessary.GameplayStatus);
		b.Complete();
		Assert.Equal(Gameplay.Status.Complete, necessary.GameplayStatus);
	}
}
