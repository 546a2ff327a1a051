/*
 * These tests cover scene dressing. GameCamera fits the view to the screen's aspect and moves UI
 * buttons. Intro shows a series of pages. MovingBack scrolls a tiled strip, MovingObject runs
 * between two points, and Choreographer switches among GAF figures. Tile makes an 80 by 40 pixel
 * sprite at 40 pixels per unit, so each tile is 2 units wide, and the strip tests' expected x
 * positions step by that width.
 */
using System.Linq;
using GAF.Core;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	static Sprite Tile()
	{
		return Sprite.Create(new Texture2D(80, 40), new Rect(0, 0, 80, 40), new Vector2(0.5f, 0.5f), 40f);
	}

	static RectTransform Button(string name, float x, float y)
	{
		RectTransform button = Add<RectTransform>(name);
		button.localPosition = new Vector3(x, y, 0f);
		return button;
	}

	[Fact]
	public void CameraFitsThreeAspectsKeepingTopEdgeAndMovesButtons()
	{
		GameCamera fit = null;
		RectTransform pause = null, menu = null;
		BuildLevel(() => {
			fit = Add<GameCamera>("Game Camera");
			fit.buttonPause = (pause = Button("Pause", -400f, 300f)).gameObject;
			fit.buttonHelp = Button("Help", 400f, 300f).gameObject;
			fit.buttonSelect = (menu = Button("Menu", -400f, 200f)).gameObject;
			fit.borderSide = new GameObject("Border");
		});
		int changes = 0;
		// changes counts each SizeChanged event so the last assertion can compare it with the
		// number of fittings.
		fit.SizeChanged += () => changes++;
		Camera camera = Camera.main;
		camera.transform.position = new Vector3(0f, 1f, -10f);
		Frames(1);
		Assert.Equal(7.625f, camera.orthographicSize);
		// The camera is moved so that its top edge, y plus size, stays at 6 whatever the size;
		// with a size of 7.625 its y becomes -1.625.
		Assert.Equal(6f, camera.transform.position.y + camera.orthographicSize);
		Assert.False(fit.borderSide.activeSelf);
		// At this first size the pause button moves down to y -300 and the menu button moves to x
		// -300. At 1280 by 800 both go back and the side border shows.
		Assert.Equal(new Vector3(-400f, -300f, 0f), pause.localPosition);
		Assert.Equal(new Vector3(-300f, -300f, 0f), menu.localPosition);

		Screen.SetResolution(1280, 800, true);
		Frames(1);
		Assert.Equal(7.65f, camera.orthographicSize);
		Assert.True(fit.borderSide.activeSelf);
		Assert.Equal(new Vector3(-400f, 300f, 0f), pause.localPosition);
		Assert.Equal(new Vector3(-400f, 200f, 0f), menu.localPosition);

		Screen.SetResolution(1920, 1080, true);
		Frames(1);
		Assert.Equal(6.75f, camera.orthographicSize);
		Assert.Equal(6f, camera.transform.position.y + camera.orthographicSize);
		Screen.SetResolution(1366, 768, true);
		Frames(1);
		// Four fittings give three changes, so one of these fittings leaves the size as it was.
		Assert.Equal(3, changes);
	}

	Intro intro;
	Intro_Text text;
	Sprite[] pages = { Tile(), Tile() };

	/// <summary>
	/// The intro is built on a bare scene without the level parts; its SpriteRenderer is added
	/// after the build.
	/// </summary>
	SpriteRenderer BuildIntro()
	{
		EngineHost.BuildScene(() => {
			new GameObject("Main Camera").AddComponent<Camera>();
			intro = Add<Intro>("Intro");
			intro.IntroTextScript = text = Add<Intro_Text>("Intro Text");
			intro.Intro_Text_En = new[] { "Hello world", "Bye" };
			intro.Intro_Text_Ru = new[] { "Привет мир", "Пока" };
			intro.Intro_Img = pages;
			intro.nextScene = "Menu";
		});
		return intro.gameObject.AddComponent<SpriteRenderer>();
	}

	[Fact]
	public void IntroFadesInTypesTextTurnsPagesThenLoadsNextScene()
	{
		StartGameWithSavedLanguage("en");
		SpriteRenderer picture = BuildIntro();
		// After three half-second frames the first picture is half faded in. The typed text holds
		// all but the last character, and that character is kept in a fully transparent colour
		// tag.
		Frames(3, 0.5f);
		Assert.Same(pages[0], picture.sprite);
		Assert.Equal(0.5f, picture.color.a);
		Assert.Equal("Hello worl<color=#00000000>d</color>", text.text);
		Assert.Contains(text.text, EngineHost.Labels);
		// 19 more half-second frames reach page 2 with no scene loaded yet; 19 after that load
		// "Menu".
		Frames(19, 0.5f);
		Assert.Same(pages[1], picture.sprite);
		Assert.Equal("", Application.loadedLevelName);
		Frames(19, 0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void IntroClickSkipsToFadeOutThenToNextPage()
	{
		// Setting the language to "ru" makes the intro use its Russian texts.
		ClerkGame.SetLanguage("ru");
		SpriteRenderer picture = BuildIntro();
		Frames(2, 0.5f);
		// A click during the fade-in jumps to full alpha and the whole text; a second click turns
		// to the next page.
		intro.SendMessage("OnMouseDown");
		Frames(1, 0.5f);
		Assert.Equal(1f, picture.color.a);
		Assert.Equal("Привет мир", text.text);
		intro.SendMessage("OnMouseDown");
		Frames(1, 0.5f);
		Assert.Same(pages[1], picture.sprite);
	}

	GameObject strip;
	MovingBack back;

	GameObject Piece(string name)
	{
		GameObject piece = new GameObject(name);
		piece.AddComponent<SpriteRenderer>().sprite = Tile();
		piece.transform.parent = strip.transform;
		return piece;
	}

	void PlayBack(float speed, params string[] acts)
	{
		BuildLevel(() => {
			back = Add<MovingBack>("Back");
			back.count = 3;
			strip = new GameObject("Strip");
			back.left = Piece("Left");
			back.center = Piece("Center");
			back.right = Piece("Right");
		});
		var setSpeed = Stage("Back", "SetSpeed");
		setSpeed.Vector = new Vector2(speed, 0f);
		// The SetSpeed stage goes first, with Vector.x as the speed; the stages run through the
		// cutscene's own Play.
		Cutscene("Back", acts.Select(act => Stage("Back", act)).Prepend(setSpeed).ToArray()).Play(null, null);
	}

	float[] Xs()
	{
		return strip.GetComponentsInChildren<SpriteRenderer>().Select(r => r.transform.localPosition.x).ToArray();
	}

	[Fact]
	public void CenterStripScrollsAndWrapsByItsWidth()
	{
		PlayBack(1f, "StartCenter");
		Frames(1, 0.5f);
		// At speed 1 each 0.5 s frame moves the pieces 0.5. On the next frame the piece that would
		// reach 3 is wrapped back by 6, three tiles of 2 units, to -3.
		Assert.Equal(new[] { -1.5f, 0.5f, 2.5f }, Xs());
		Frames(1, 0.5f);
		Assert.Equal(new[] { -1f, 1f, -3f }, Xs());
	}

	[Fact]
	public void LeftEdgeScrollsOffOnceWhileCopiesWrap()
	{
		PlayBack(-1f, "StartLeft");
		Frames(1, 0.5f);
		// Left piece, the center template left in place, the three copies.
		Assert.Equal(new[] { -0.5f, 0f, 1.5f, 3.5f, 5.5f }, Xs());
		// Nine more frames, 5 s in all at speed -1, carry the left piece off, and it is
		// deactivated. What stays is the template at 0 and the three copies, which keep wrapping.
		Frames(9, 0.5f);
		Assert.False(back.left.activeSelf);
		Assert.Equal(new[] { 0f, 3f, -1f, 1f }, Xs());
	}

	[Theory]
	[InlineData(1f, "FinishLeft", -3f)]
	[InlineData(-1f, "FinishRight", 3f)]
	public void FinishBringsEdgePieceInThenRemovesTilesUntilStop(float speed, string finish, float edgeX)
	{
		PlayBack(speed, "StartCenter", finish);
		Frames(2, 0.5f);
		// The finish brings the edge piece in one tile beyond the copies, at -3 for FinishLeft at
		// speed 1 and at 3 for FinishRight at speed -1.
		Assert.Equal(new[] { edgeX, -1f, 1f }, Xs());
		Frames(11, 0.5f);
		Assert.True(back.isMove);
		// Tiles are removed as they leave, and the strip stops on the fourteenth frame with none
		// left.
		Frames(1, 0.5f);
		Assert.False(back.isMove);
		Assert.Empty(Xs());
	}

	[Fact]
	public void MovingObjectRunsToFinishThenBackToStart()
	{
		MovingObject cart = null;
		BuildLevel(() => {
			cart = Add<MovingObject>("Cart");
			cart.transform.position = new Vector3(3f, 5f, 0f);
			cart.positionStart = new GameObject("Start").transform;
			cart.positionStart.position = new Vector3(0f, -1f, 0f);
			cart.positionFinish = new GameObject("Finish").transform;
			cart.positionFinish.position = new Vector3(10f, -1f, 0f);
		});
		var velocity = Stage("Cart", "SetVelocity");
		velocity.Vector = new Vector2(0.1f, 0.05f);
		Cutscene("Ride", velocity, Stage("Cart", "Run")).Play(null, null);
		Frames(1, 0.1f);
		// One 0.1 s frame puts the cart at x 4 and snaps its y to the track's -1. Six more frames
		// take it to the finish at x 10, and the next frame sends it back to the start.
		Assert.Equal(new Vector3(4f, -1f, 0f), cart.transform.position);
		Frames(6, 0.1f);
		Assert.Equal(new Vector3(10f, -1f, 0f), cart.transform.position);
		Frames(1, 0.1f);
		Assert.Equal(new Vector3(0f, -1f, 0f), cart.transform.position);
	}

	Choreographer choreographer;
	GAFMovieClip idle, jump;

	static GAFMovieClip Figure(string name, uint start, uint end, GAFWrapMode mode)
	{
		GAFMovieClip clip = Add<GAFMovieClip>(name);
		clip.currentSequence = new GAFSequence { startFrame = start, endFrame = end };
		clip.settings.wrapMode = mode;
		return clip;
	}

	void BuildChoreographer()
	{
		EngineHost.BuildScene(() => {
			idle = Figure("Idle", 0, 30, GAFWrapMode.Loop);
			jump = Figure("Jump", 10, 70, GAFWrapMode.Once);
			choreographer = Add<Choreographer>("Choreographer");
			choreographer.figures = new[] { idle.gameObject, jump.gameObject };
		});
	}

	[Fact]
	public void ChoreographerShowsOneFigureFromStartOrEndAndReturnsSecondsLeft()
	{
		BuildChoreographer();
		Assert.True(idle.gameObject.activeSelf);
		Assert.False(jump.gameObject.activeSelf);
		// Make returns the seconds left in the shown figure. Jump runs from frame 10 to 70, 60
		// frames giving 2 s. Starting from the end with true leaves 0.
		Assert.Equal(2f, choreographer.Make("Jump"));
		Assert.False(idle.gameObject.activeSelf);
		Assert.Equal(10u, jump.getCurrentFrameNumber());
		Assert.Equal(0f, choreographer.Make("Jump", true));
		Assert.True(jump.gameObject.activeSelf);
		Assert.Equal(70u, jump.getCurrentFrameNumber());
	}

	[Fact]
	public void VisibleLoopKeepsRunningAndUnknownFigureHidesCurrent()
	{
		BuildChoreographer();
		Frames(10, 0.05f);
		uint frame = idle.getCurrentFrameNumber();
		Assert.NotEqual(0u, frame);
		// Making the visible looping figure again keeps its current frame instead of restarting
		// it.
		choreographer.Make("Idle");
		Assert.Equal(frame, idle.getCurrentFrameNumber());
		// An unknown figure returns -1, is logged, and hides the figure that was showing.
		Assert.Equal(-1f, choreographer.Make("Fly"));
		Assert.Contains("Choreographer can't make 'Fly'", log);
		Assert.False(idle.gameObject.activeSelf);
	}
}
