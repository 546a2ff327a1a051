using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CutsceneTests : GameTest
{
	Monolog monolog;

	void BuildMonologLevel()
	{
		BuildLevel(() => {
			monolog = Add<Monolog>("Monolog");
			monolog.holder = new GameObject("Monolog Text");
			monolog.textHolder = monolog.holder.AddComponent<Text>();
		});
	}

	[Fact]
	public void CutsceneWaitsForTapThenCompletesToCaller()
	{
		BuildMonologLevel();
		var say = Stage("Monolog", "Say", CutsceneDesc.StageIteration.WaitForTap);
		say.LocalizationTextID = 2001;
		Cutscene("Intro", say, Stage("Monolog", "ShutUp")).Play("SceneController", "ShowHelp");
		Frames(2);
		Assert.Equal(ClerkGame.GetText(2001), monolog.textHolder.text);
		Assert.True(player.IsPlaying);
		Assert.False(pauseButton.IsEnabledGameplay);

		screenTap.Tap();
		Frames(1);
		Assert.False(player.IsPlaying);
		Assert.False(monolog.holder.activeSelf);
		Assert.True(pauseButton.IsEnabledGameplay);
	}
}
