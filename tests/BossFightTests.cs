using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossFightTests : GameTest
{
	BossFightUI hud;
	ForkGameDirector fork;
	CutsceneDesc win, lose;

	// A level with the fight's HUD, its buttons calling ButtonPressed(1..4) as in the scene, and a
	// fork whose way 0 is the fight, way 1 the win cutscene and way 2 the lose one.
	T Fight<T>() where T : Component, new()
	{
		T fight = null;
		BuildLevel(() => {
			hud = Add<BossFightUI>("HUD");
			hud.fighter1Name = Add<Text>("Name 1");
			hud.fighter2Name = Add<Text>("Name 2");
			hud.fighter1Health = Add<Image>("Health 1");
			hud.fighter2Health = Add<Image>("Health 2");
			hud.buttons = new GameObject("Buttons");
			hud.actionButtons = new Button[4];
			hud.actionTexts = new Text[4];
			dynamic f = fight = Add<T>("Fight");
			for (int i = 0; i < 4; i++)
			{
				int n = i + 1;
				hud.actionButtons[i] = Add<Button>("Button " + n);
				hud.actionButtons[i].transform.SetParent(hud.buttons.transform);
				hud.actionTexts[i] = hud.actionButtons[i].gameObject.AddComponent<Text>();
				hud.actionButtons[i].onClick.AddListener(() => f.ButtonPressed(n));
			}
			win = Cutscene("Win", Stage("", "", CutsceneDesc.StageIteration.WaitForTap));
			lose = Cutscene("Lose", Stage("", "", CutsceneDesc.StageIteration.WaitForTap));
			fork = Add<ForkGameDirector>("Fork");
			fork.actWays = new Object[] { fight.gameObject, win, lose };
			f.BossFightHUD = hud.gameObject;
			f.forkGameDirector = fork;
			f.winWay = 1;
			f.loseWay = 2;
		});
		Frames(1);
		return fight;
	}

	// A click, the opponent's turn, and the turn back to the player.
	void Round(params int[] buttons)
	{
		foreach (int n in buttons)
		{
			hud.actionButtons[n - 1].Click();
			Frames(2);
		}
	}

	void Bars(double fighter1, double fighter2)
	{
		Assert.Equal(fighter1, hud.fighter1Health.fillAmount, 3);
		Assert.Equal(fighter2, hud.fighter2Health.fillAmount, 3);
	}

	string[] Buttons()
	{
		return System.Array.ConvertAll(hud.actionTexts, t => t.text + (t.GetComponent<Button>().interactable ? "" : " (off)"));
	}

	// The fight is over: HUD hidden and the fork plays the given way, then completes on a tap.
	void ForkPlays(CutsceneDesc way)
	{
		Assert.False(hud.gameObject.activeSelf);
		Assert.Same(way, player.Cutscene);
		Frames(1);
		screenTap.Tap();
		Frames(1);
		Assert.Equal(Gameplay.Status.Complete, fork.GameplayStatus);
	}

	[Fact]
	public void FesteAgainstMadlenLosesIntoTheForksLoseWay()
	{
		BossFight1 fight = Fight<BossFight1>();
		Random.InitState(2);
		fork.Play(null, null);
		Assert.Equal("Feste", hud.fighter1Name.text);
		Assert.Equal("Madlen", hud.fighter2Name.text);
		Bars(1, 1);
		Assert.Equal(new[] { "Ignore", "Cat eyes (-2)", "Hysteria (in 1 turns) (off)", "Sleep (in 2 turns) (off)" }, Buttons());

		hud.actionButtons[1].Click();
		Assert.False(hud.buttons.activeSelf);
		Bars(1, 0.9);
		Frames(2);
		Assert.True(hud.buttons.activeSelf);
		// Madlen's throw takes 1-3; this roll is 3.
		Bars(0.7, 0.9);
		Assert.Equal(new[] { "Ignore", "Cat eyes (-2)", "Hysteria (-1..5)", "Sleep (in 1 turns) (off)" }, Buttons());

		// Throw, prepare, scream, heal, throw, prepare, scream: Feste falls in round 7.
		Round(2, 2, 2, 2, 2);
		Assert.True(fight.gameObject.activeSelf);
		Round(2);
		Assert.False(fight.gameObject.activeSelf);
		ForkPlays(lose);
	}

	[Fact]
	public void CooledDownPressesChangeNothingAndSleepIsCappedAtTen()
	{
		BossFight1 fight = Fight<BossFight1>();
		fork.Play(null, null);
		fight.ButtonPressed(3);
		fight.ButtonPressed(4);
		Frames(2);
		Assert.True(hud.buttons.activeSelf);
		Bars(1, 1);

		Round(2);
		hud.actionButtons[1].Click();
		Frames(1);
		Assert.Contains("Madlen is about to scream!", EngineHost.Labels);
		Frames(1);
		Assert.Equal("Sleep (+5)", Buttons()[3]);

		// 7 to 9 health + 5 is capped at 10; the prepared scream then takes 4.
		hud.actionButtons[3].Click();
		Bars(1, 0.8);
		Frames(2);
		Bars(0.6, 0.8);
		Assert.Equal("Sleep (in 3 turns) (off)", Buttons()[3]);

		fight.ButtonPressed(99);
		ForkPlays(win);
	}

	[Fact]
	public void FastForwardSkipsTheFightAndCompletesAtOnce()
	{
		BossFight1 fight = Fight<BossFight1>();
		fork.Play(null, null, true);
		Assert.Equal(Gameplay.Status.Complete, fork.GameplayStatus);
		Assert.False(fight.gameObject.activeSelf);
		Assert.False(player.IsPlaying);
	}

	[Fact]
	public void FesteAgainstLazyLosesWhileLazyGrows()
	{
		BossFight2 fight = Fight<BossFight2>();
		fight.ObjLazy = new GameObject("Lazy");
		Random.InitState(1);
		fork.Play(null, null);
		Assert.Equal("Feste", hud.fighter1Name.text);
		Assert.Equal("Lazy", hud.fighter2Name.text);
		Assert.Equal(new[] { "Sit (-1, +3 max health)", "Run (in 1 turns) (off)", "Jump (in 2 turns) (off)", "Dance (-1, +1 heal)" }, Buttons());

		Round(4);
		Bars(0.8, 0.98);
		// Hysteria -1, puppy eyes -2, fake death, hysteria -1, then Lazy grows.
		Round(4, 4, 4, 4, 4);
		Assert.Equal(-1.8f, fight.ObjLazy.transform.localScale.x, 3);
		Assert.Equal(1.8f, fight.ObjLazy.transform.localScale.y, 3);
		Assert.Equal("Run (-1, +7 health)", Buttons()[1]);
		// 4 + 7 is capped at 10; Lazy sleeps 44 + 6; its hysteria then takes 2 + 1.
		hud.actionButtons[1].Click();
		Bars(1, 0.88);
		Frames(2);
		Bars(1, 1);
		Round(4);
		Bars(0.7, 0.98);
		Round(4, 4, 4);
		ForkPlays(lose);
	}

	[Fact]
	public void SittingGrowsMaxHealthAndJumpingAddsDamage()
	{
		BossFight2 fight = Fight<BossFight2>();
		fight.ObjLazy = new GameObject("Lazy");
		fork.Play(null, null);
		fight.ButtonPressed(2);
		fight.ButtonPressed(3);
		Frames(2);
		Assert.True(hud.buttons.activeSelf);
		Bars(1, 1);

		hud.actionButtons[0].Click();
		Bars(10 / 13.0, 0.98);
		Frames(2);
		Bars(8 / 13.0, 0.98);
		Assert.Equal("Sit (in 1 turns) (off)", Buttons()[0]);

		Round(4, 3);
		Assert.Equal(0.94, hud.fighter2Health.fillAmount, 3);
		Assert.Equal(new[] { "Sit (-2, +3 max health)", "Run (-2, +2 health)", "Jump (in 2 turns) (off)", "Dance (-2, +1 heal)" }, Buttons());
		hud.actionButtons[3].Click();
		Assert.Equal(0.9, hud.fighter2Health.fillAmount, 3);

		fight.ButtonPressed(99);
		ForkPlays(win);
	}

	[Fact]
	public void MadlenAgainstLynRyneWinsIntoTheForksWinWay()
	{
		Fight<BossFight3>();
		Random.InitState(1);
		fork.Play(null, null);
		Assert.Equal("Madlen", hud.fighter1Name.text);
		Assert.Equal("LynRyne", hud.fighter2Name.text);
		Bars(25 / 30.0, 1);
		Assert.Equal(new[] { "Kick (-2)", "Scream (in 2 turns) (off)", "Eat (+3..5)", "Parallel world (in 8 turns) (off)" }, Buttons());

		// Eat, kick, eat; LynRyne's shielding heal of 8 stops at its maximum of 20.
		Round(3, 1, 3);
		Bars(1, 1);
		Assert.Equal("Prepare to scream (-8)", Buttons()[1]);
		// Preparing takes a turn; LynRyne steals 3 maximum health, and Madlen's 30 drops to 27.
		Round(2);
		Assert.Equal("Scream! (-8)", Buttons()[1]);
		Bars(1, 20 / 23.0);
		// The scream takes 8; LynRyne's power attack takes 80% of 27.
		Round(2);
		Bars(5 / 27.0, 12 / 23.0);
		Round(1, 1, 2, 2);
		ForkPlays(win);
	}

	[Fact]
	public void SummonsPlayOnTheGlobalPlayerAndMultiplyDamage()
	{
		BossFight3 fight = Fight<BossFight3>();
		fight.Summon1 = Cutscene("Summon", Stage("", "", CutsceneDesc.StageIteration.WaitForTap));
		Random.InitState(1);
		fork.Play(null, null);
		fight.ButtonPressed(2);
		fight.ButtonPressed(4);
		Frames(2);
		Assert.True(hud.buttons.activeSelf);
		Bars(25 / 30.0, 1);

		Round(1, 1, 1, 1, 1, 2, 3, 1);
		Assert.Equal("Parallel world", Buttons()[3]);
		// The fight does not wait for the global player.
		Round(4);
		Assert.Same(fight.Summon1, player.Cutscene);
		Assert.Equal(new[] { "Kick (-4)", "Prepare to scream (-16)", "Eat (+3..5)", "Parallel world (in 1 turns) (off)" }, Buttons());
		screenTap.Tap();
		Frames(1);
		Assert.False(player.IsPlaying);
		// The kick now takes 2 x 2 of LynRyne's 23 out of 26.
		hud.actionButtons[0].Click();
		Assert.Equal(19 / 26.0, hud.fighter2Health.fillAmount, 3);

		fight.ButtonPressed(99);
		ForkPlays(win);
	}
}
