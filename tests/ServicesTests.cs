/*
 * Covers localized text and language switching, progress and settings kept in PlayerPrefs, Steam
 * achievements, and the scene manager's loading curtain, plus the FPS, version and snow HUD
 * pieces. Each test builds a level with the inherited helpers, runs frames, then checks stored
 * values, Steam state or the curtain image. Achieved reads Steam's stored flag. The manager field
 * is filled only by BuildManagerLevel, so the curtain tests call it first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
	SceneManager manager;

	/// <summary>
	/// The bool returned by GetAchievement is discarded; only the out flag is returned.
	/// </summary>
	static bool Achieved(string name)
	{
		bool achieved;
		SteamUserStats.GetAchievement(name, out achieved);
		return achieved;
	}

	[Fact]
	public void NextLanguageCyclesSixLanguagesRaisingChangeAndSaving()
	{
		var texts = new List<string>();
		var saved = new List<string>();
		// Records text 1003 on every change, so each language's version of one line can be
		// compared afterwards.
		Action changed = () => texts.Add(ClerkGame.GetText(1003));
		StartGameWithSavedLanguage("en");
		// LanguageChanged is static, so the handler is removed in finally to keep it from firing
		// in later tests.
		ClerkGame.LanguageChanged += changed;
		try
		{
			for (int i = 0; i < 6; i++)
			{
				ClerkGame.SetNextLanguage();
				saved.Add(Game.GetLanguage());
			}
		}
		finally
		{
			ClerkGame.LanguageChanged -= changed;
		}
		// Starting from a saved "en", six steps pass through ru, fr, de, ne and es and come back
		// to en.
		Assert.Equal(new[] { "ru", "fr", "de", "ne", "es", "en" }, saved);
		Assert.Equal("Мадлен готовится закричать!", texts[0]);
		Assert.Equal("Madlen is about to scream!", texts[5]);
		// Six distinct strings show that each of the six languages gave its own text for id 1003.
		Assert.Equal(6, new HashSet<string>(texts).Count);
	}

	[Fact]
	public void SameLanguageRaisesNothingAndUnknownIdIsNotFound()
	{
		int changes = 0;
		Action changed = () => changes++;
		ClerkGame.LanguageChanged += changed;
		// English is expected to be current here, so setting it again must raise no event.
		ClerkGame.SetLanguage("en");
		ClerkGame.LanguageChanged -= changed;
		Assert.Equal(0, changes);
		// An id with no entry yields this marker string rather than an exception.
		Assert.Equal("## NOT FOUND ##", ClerkGame.GetText(1011));
	}

	[Fact]
	public void GameKeepsProgressAndSettingsAndResetKeepsJar()
	{
		PlayerPrefs.DeleteAll();
		Assert.True(Game.IsFirstRunning());
		// With PlayerPrefs empty, both volumes default to 0.5.
		Assert.Equal(new[] { 0.5f, 0.5f }, new[] { Game.GetVolumeSound(), Game.GetVolumeMusic() });
		Game.SetIsFirstRunning();
		// The opened scene only rises: after 4 then 2, it still reads 4, while the current scene
		// reads 2.
		Game.SetOpenedScene(4);
		Game.SetOpenedScene(2);
		Game.SetCurrentScene(2);
		Game.SetCurrentAct(3);
		Game.SetGlowingJarStatus(1);
		Game.SetVolumeSound(0.2f);
		Game.SetVolumeMusic(0.8f);
		Assert.False(Game.IsFirstRunning());
		Assert.Equal(new[] { 4, 2, 3 }, new[] { Game.GetOpenedScene(), Game.GetCurrentScene(), Game.GetCurrentAct() });
		Assert.Equal(new[] { 0.2f, 0.8f }, new[] { Game.GetVolumeSound(), Game.GetVolumeMusic() });
		Game.ResetSaveData();
		// The reset zeroes the opened scene, current scene and act but leaves the jar status at 1.
		Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { Game.GetOpenedScene(), Game.GetCurrentScene(), Game.GetCurrentAct(), Game.GetGlowingJarStatus() });
	}

	[Fact]
	public void LanguageDefaultsFromSystemOnFirstReadThenIsKept()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			PlayerPrefs.DeleteAll();
			// With no saved language, the first read maps nl-NL to "ne" and keeps it, so switching
			// to de-DE afterwards still reads "ne".
			CultureInfo.CurrentUICulture = new CultureInfo("nl-NL");
			Assert.Equal("ne", Game.GetLanguage());
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			Assert.Equal("ne", Game.GetLanguage());
			PlayerPrefs.DeleteAll();
			// Once prefs are cleared again, a culture with no translation falls back to "en".
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			Assert.Equal("en", Game.GetLanguage());
		}
		finally
		{
			// CurrentUICulture is shared by the whole thread, so it is put back whatever happens.
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void AchieveStageStoresSteamAchievementOnceSceneManagerStartedSteam()
	{
		BuildLevel(() => Add<SceneManager>("SceneManager"));
		var achieve = Stage("Game", "Achieve");
		// The stage string "9" must result in KING_OF_BARDS being stored one frame after the
		// cutscene starts.
		achieve.String = "9";
		Cutscene("Bards", achieve).Play(null, null);
		Frames(1);
		Assert.True(Achieved("KING_OF_BARDS"));
	}

	[Fact]
	public void AchievementIgnoredWithoutSteamAndUnknownOneLogged()
	{
		// 99 matches no named member of the enum.
		var unknown = (AchievementsManager.Achievement)99;
		// No SceneManager exists yet, so both requests are dropped silently, even the unknown one.
		AchievementsManager.DoAchievement(AchievementsManager.Achievement.Laziness);
		AchievementsManager.DoAchievement(unknown);
		Assert.Empty(log);
		BuildLevel(() => Add<SceneManager>("SceneManager"));
		Frames(1);
		AchievementsManager.DoAchievement(unknown);
		// Once a SceneManager has run for a frame, an unknown value is reported in the log.
		Assert.Contains("Achievement '99' not found", log);
		// Laziness was asked for before Steam was up and is not stored later.
		Assert.False(Achieved("LAZINESS"));
	}

	void BuildJarLevel()
	{
		BuildLevel(() => {
			Add<SceneManager>("SceneManager");
			Add<GlowingJar>("Jar");
		});
	}

	[Fact]
	public void UntouchedJarGrantsAchievementAndStatusGoesBackToNone()
	{
		BuildJarLevel();
		// SetStarted sets status 1 and waits. After the tap, the test stage still finds 1, grants
		// the achievement and resets the status to 0.
		Cutscene("Jar", Stage("Jar", "SetStarted", CutsceneDesc.StageIteration.WaitForTap), Stage("Jar", "TestGlowingJarStatus")).Play(null, null);
		Frames(1);
		Assert.Equal(1, Game.GetGlowingJarStatus());
		screenTap.Tap();
		Frames(1);
		Assert.True(Achieved("DONT_TOUCH_THE_GLOW_BOTTLE"));
		Assert.Equal(0, Game.GetGlowingJarStatus());
	}

	[Fact]
	public void ClickedJarStaysClickedThroughFastForwardAndGrantsNothing()
	{
		BuildJarLevel();
		// SetClicked sets status 2.
		Cutscene("Clicked", Stage("Jar", "SetStarted"), Stage("Jar", "SetClicked")).Play(null, null);
		Frames(1);
		// A fast-forwarded SetStarted (third argument true) must leave status 2 rather than
		// setting 1.
		Cutscene("Skipped", Stage("Jar", "SetStarted")).Play(null, null, true);
		Assert.Equal(2, Game.GetGlowingJarStatus());
		// With status 2, the test stage grants nothing but still resets to 0.
		Cutscene("Test", Stage("Jar", "TestGlowingJarStatus")).Play(null, null);
		Frames(1);
		Assert.False(Achieved("DONT_TOUCH_THE_GLOW_BOTTLE"));
		Assert.Equal(0, Game.GetGlowingJarStatus());
	}

	void BuildManagerLevel()
	{
		BuildLevel(() => {
			manager = Add<SceneManager>("SceneManager");
			// A prefab is an asset: it outlives level loads.
			manager.frameReceiver = new GameObject("Frame");
			// The frame receiver is kept across loads, and its Image child starts disabled.
			UnityEngine.Object.DontDestroyOnLoad(manager.frameReceiver);
			Image image = Add<Image>("Image");
			image.transform.parent = manager.frameReceiver.transform;
			image.enabled = false;
		});
		// One frame lets the new SceneManager start before any LoadScene call.
		Frames(1);
	}

	static Image Curtain()
	{
		return GameObject.Find("Curtain Loading").GetComponentInChildren<Image>();
	}

	static CutsceneDesc Act(string name)
	{
		// A single empty stage that waits for a tap, so the act stays current for inspection.
		return Cutscene(name, Stage("", "", CutsceneDesc.StageIteration.WaitForTap));
	}

	[Fact]
	public void LoadSceneShowsFrameOnCurtainStartsAskedActThenFadesCurtain()
	{
		BuildManagerLevel();
		manager.LoadScene(4, 2);
		// Scene 4 is loaded as level 5.
		Assert.Equal(5, Application.loadedLevel);
		Image curtain = Curtain();
		Assert.True(curtain.enabled);
		// The curtain shows a captured frame as wide as the screen.
		Assert.Equal(Screen.width, curtain.sprite.texture.width);

		BuildLevel(() => {
			GameDirector director = Add<GameDirector>("Director");
			// Three acts are given so the test can check that act 2, the one LoadScene asked for,
			// is the one started.
			director.acts = new UnityEngine.Object[] { Act("Act0"), Act("Act1"), Act("Act2") };
			sceneController.gameDirector = director;
		});
		Frames(1);
		Assert.Equal("Act2", player.Cutscene.name);
		manager.HideLoadingScreen();
		Frames(1);
		// The curtain fades: it is still on one frame after the call, and off with alpha 0 after
		// twenty more. Its object is kept for later loads.
		Assert.True(curtain.enabled);
		Frames(20);
		Assert.False(curtain.enabled);
		Assert.Equal(0f, curtain.color.a);
		Assert.NotNull(GameObject.Find("Curtain Loading"));
	}

	[Fact]
	public void DuplicateSceneManagerRemovesItselfAndLeavesSteamRunning()
	{
		BuildManagerLevel();
		manager.LoadScene(1);
		SceneManager duplicate = null;
		BuildLevel(() => duplicate = Add<SceneManager>("SceneManager"));
		Frames(1);
		// Compared with == because Unity's operator reports a destroyed object as null.
		Assert.True(duplicate == null);
		Assert.Same(manager, SceneManager.instance);
		manager.LoadScene(2);
		// Removing the duplicate must not shut Steam down, and the first manager still loads
		// scenes.
		Assert.True(SteamManager.Initialized);
	}

	[Fact]
	public void SkipHidesCurtainAtOnceAndNextLoadReusesIt()
	{
		BuildManagerLevel();
		manager.LoadScene("Town");
		Assert.Equal("Town", Application.loadedLevelName);
		Image curtain = Curtain();
		Sprite first = curtain.sprite;
		SkipScene skip = null;
		BuildLevel(() => skip = Add<SkipScene>("Skip"));
		skip.LoadScene("Forest");
		// A skip turns the curtain off at once instead of fading it.
		Assert.False(curtain.enabled);
		Assert.Equal("Forest", Application.loadedLevelName);
		BuildLevel(() => { });
		manager.LoadScene(0);
		Assert.True(curtain.enabled);
		// The next load turns the curtain back on with a newly captured sprite.
		Assert.NotSame(first, curtain.sprite);
	}

	[Fact]
	public void HudShowsFrameTimeVersionAndSnowOnUiLayer()
	{
		Text version = null;
		Renderer snow = null;
		EngineHost.BuildScene(() => {
			Add<FPSLabel>("FPS");
			VersionIndicator indicator = Add<VersionIndicator>("Version");
			version = indicator.label = indicator.gameObject.AddComponent<Text>();
			snow = Add<SnowController>("Snow").gameObject.AddComponent<Renderer>();
		});
		// 100 frames of 0.02 s give a 20.0 ms frame time, which is 50 fps.
		Frames(100, 0.02f);
		Assert.Contains("20.0 ms (50 fps)", EngineHost.Labels);
		Assert.Equal("ver. 1.0", version.text);
		Assert.Equal("UI", snow.sortingLayerName);
	}
}
