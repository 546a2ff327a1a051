/*
 * Tests the speech bubble and the monolog. Each is shown through cutscene stages that wait for a
 * tap. BuildBubbleLevel wires a camera with its buttons, Madlen, and a bubble with its label,
 * animation, highlight, miss-click button and sounds. It then hooks both buttons to the bubble and
 * plays the given stages. Count tallies "History:" log lines, showing how many clicks reached the
 * cutscene.
 */
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpeechTests : MonologTest
{
	Bubble bubble;
	Button bubbleButton;
	Button missButton;
	GameObject madlen;

	static CutsceneDesc.Stage Line(string tag, string act, int textId = 0)
	{
		CutsceneDesc.Stage stage = Stage(tag, act, CutsceneDesc.StageIteration.WaitForTap);
		// Stages without text keep id 0.
		stage.LocalizationTextID = textId;
		return stage;
	}

	void BuildBubbleLevel(params CutsceneDesc.Stage[] stages)
	{
		BuildLevel(() => {
			GameCamera gameCamera = GameObject.Find("Main Camera").AddComponent<GameCamera>();
			gameCamera.buttonPause = Add<RectTransform>("Pause").gameObject;
			gameCamera.buttonHelp = Add<RectTransform>("Help").gameObject;
			gameCamera.buttonSelect = Add<RectTransform>("Select").gameObject;
			gameCamera.borderSide = new GameObject("Border");
			madlen = Add<MadlenCharacter>("Madlen").gameObject;
			madlen.transform.position = new Vector3(2f, 3f, 0f);
			bubble = Add<Bubble>("Bubble");
			bubble.gameObject.AddComponent<Image>();
			bubbleButton = bubble.gameObject.AddComponent<Button>();
			bubble.gameCamera = gameCamera;
			bubble.textLabel = Add<Text>("Bubble Text");
			bubble.prefubAnimation = Add<GAFMovieClip>("Bubble Animation").gameObject;
			bubble.prefubAnimation.transform.SetParent(bubble.transform);
			// The click animation lasts 10 frames, which sets how long the bubble is busy between
			// lines.
			bubble.prefubAnimation.GetComponent<GAFMovieClip>().currentSequence.endFrame = 10;
			bubble.bubbleHighlight = Add<SpriteRenderer>("Highlight");
			bubble.cutscenePlayer = (CutscenePlayer)player;
			missButton = Add<Button>("Miss Click");
			bubble.buttonMissClick = missButton.gameObject;
			bubble.sounds = new AudioClip[] { new AudioClip { name = "pop" } };
			bubble.audioMissClick = new AudioClip { name = "miss" };
		});
		// The listeners are added after BuildLevel because the bubble and its buttons exist only
		// then.
		bubbleButton.onClick.AddListener(bubble.OnClick);
		missButton.onClick.AddListener(bubble.OnMissClick);
		player.Play(Cutscene("Talk", stages));
	}

	int Count(string line)
	{
		// Matches by prefix, so "monolog click" counts every line while "monolog click '2001'"
		// counts one.
		return log.FindAll(text => text.StartsWith("History: " + line)).Count;
	}

	[Fact]
	public void SayPrintsLineAtSpeakerAndClickAnimatesClearsAndMovesCutsceneOn()
	{
		// A fixed seed makes any random choice the bubble makes repeat between runs.
		Random.InitState(7);
		BuildBubbleLevel(Line("Madlen", "Say", 2001), Line("Madlen", "Say", 2002));
		Frames(1);
		Assert.True(bubble.gameObject.activeSelf);
		Assert.Equal(ClerkGame.GetText(2001), bubble.textLabel.text);
		Assert.Equal(madlen.transform.position, bubble.prefubAnimation.transform.position);
		// The animation sits at the speaker's world position, and the bubble sits at that point on
		// screen.
		Assert.Equal(Camera.main.WorldToScreenPoint(madlen.transform.position), bubble.transform.position);
		Vector3 scale = bubble.transform.localScale;
		Assert.NotEqual(Vector3.one, scale);
		Assert.Equal(scale, bubble.textLabel.transform.localScale);
		Assert.Equal(0.2f / 3f, bubble.bubbleHighlight.color.a, 4);

		// The click hides the bubble image, starts the animation and clears the text. After 4 + 6
		// = 10 frames the next line appears with the image back and "pop" played.
		bubbleButton.Click();
		Frames(4);
		Assert.False(bubble.GetComponent<Image>().enabled);
		Assert.True(bubble.prefubAnimation.GetComponent<GAFMovieClip>().getCurrentFrameNumber() > 0);
		Assert.Equal("", bubble.textLabel.text);
		Frames(6);
		Assert.Equal(ClerkGame.GetText(2002), bubble.textLabel.text);
		Assert.True(bubble.GetComponent<Image>().enabled);
		Assert.Contains(EngineHost.SoundsPlayed, s => s.clip == "pop");
	}

	[Fact]
	public void BubbleTakesOneClickPerDelayAndMissClickOnlyFlashes()
	{
		// The middle stage has no tag, so the bubble stays empty while the cutscene sits on it.
		BuildBubbleLevel(Line("Madlen", "Say", 2001), Line("", ""), Line("Madlen", "Say", 2002));
		Frames(1);
		Vector3 scale = bubble.transform.localScale;
		// A miss click only raises the highlight to 0.5 and plays "miss". The scale stays put and
		// no click reaches the cutscene.
		missButton.Click();
		Assert.Equal(0.5f, bubble.bubbleHighlight.color.a);
		Assert.Contains(EngineHost.SoundsPlayed, s => s.clip == "miss");
		Frames(30);
		Assert.Equal(scale, bubble.transform.localScale);
		Assert.Equal(0, Count("bubble click"));

		// Two clicks in one frame and a third 12 frames later register as one, moving the cutscene
		// to the empty middle stage.
		bubbleButton.Click();
		bubbleButton.Click();
		Frames(12);
		bubbleButton.Click();
		Frames(12);
		Assert.Equal(1, Count("bubble click"));
		Assert.Equal("", bubble.textLabel.text);

		Frames(24);
		bubbleButton.Click();
		Frames(12);
		Assert.Equal(2, Count("bubble click"));
		Assert.Equal(ClerkGame.GetText(2002), bubble.textLabel.text);
	}

	[Fact]
	public void MonologShowsLinesCountingNewLineAsTapOnOldAndHidesOnShutUp()
	{
		BuildMonologLevel(() => monolog.soundTap = new AudioClip { name = "tap" });
		player.Play(Cutscene("Story", Line("Monolog", "Say", 2001), Line("Monolog", "Say", 2002),
			Line("Monolog", "ShutUp"), Line("Monolog", "Say", 2003)));
		Frames(1);
		Assert.Equal(ClerkGame.GetText(2001), monolog.textHolder.text);
		Assert.Equal(0, Count("monolog click"));
		// A tap while a line is shown is logged against that line's id and advances to the next
		// line.
		screenTap.Tap();
		Frames(1);
		Assert.Equal(ClerkGame.GetText(2002), monolog.textHolder.text);
		Assert.Equal(1, Count("monolog click '2001'"));
		screenTap.Tap();
		Frames(1);
		Assert.False(monolog.holder.activeSelf);
		Assert.Equal(1, Count("monolog click '2002'"));
		// One tap sound per tap so far.
		Assert.Equal(2, EngineHost.SoundsPlayed.Count);

		screenTap.Tap();
		Frames(1);
		Assert.True(monolog.holder.activeSelf);
		Assert.Equal(ClerkGame.GetText(2003), monolog.textHolder.text);
		Assert.Equal(2, Count("monolog click"));
	}
}
