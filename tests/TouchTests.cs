/*
 * Tests gameplays and toys driven by SimplePanGesture: drag-and-drop, a mover on a track, a
 * rotating picture, scene scrolling, a candle, Madlen spinning and Feste being rubbed. Obj makes
 * an object with a box collider and a pan gesture, and Play makes it the director's only act
 * before adding the gameplay. Tests then call Begin, MoveTo and End with world points and check
 * positions, statuses, animator states and sounds.
 */
using TouchScript.Gestures.Simple;
using UnityEngine;
using Xunit;

public class TouchTests : GameTest
{
	/// <summary>
	/// y and z default to 0, so V(4f) is (4, 0, 0).
	/// </summary>
	static Vector3 V(float x, float y = 0f, float z = 0f)
	{
		return new Vector3(x, y, z);
	}

	static GameObject Obj(string name, float x, float w = 1f, float h = 1f)
	{
		GameObject go = new GameObject(name);
		go.transform.position = V(x);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		go.AddComponent<SimplePanGesture>();
		return go;
	}

	static SimplePanGesture Pan(Component c)
	{
		return c.GetComponent<SimplePanGesture>();
	}

	// A gameplay played by the level's director as its only act.
	T Play<T>(GameObject go) where T : Gameplay, new()
	{
		GameDirector director = Add<GameDirector>("Director");
		director.acts = new Object[] { go };
		sceneController.gameDirector = director;
		return go.AddComponent<T>();
	}

	static AudioSource Loop()
	{
		// The looping AudioSource on "Sound" is where the mover's moving sound plays.
		return System.Array.Find(GameObject.Find("Sound").GetComponents<AudioSource>(), s => s.loop);
	}

	DragAndDrop Stool()
	{
		DragAndDrop stool = null;
		BuildLevel(() => {
			GameObject go = Obj("Stool", 0f);
			go.AddComponent<SpriteRenderer>();
			stool = Play<DragAndDrop>(go);
			// The 2×2 table at x 4 spans 3 to 5 in x and -1 to 1 in y. The piece is drawn 5 orders
			// higher while dragged.
			stool.targetPosition = Obj("Table", 4f, 2f, 2f);
			stool.layerOrderDelta = 5;
		});
		return stool;
	}

	[Fact]
	public void DroppedInsideTargetPieceSnapsCompletesAndStaysThere()
	{
		DragAndDrop stool = Stool();
		SpriteRenderer sprite = stool.GetComponent<SpriteRenderer>();
		Frames(1);
		SimplePanGesture pan = Pan(stool);
		pan.Begin(V(0.3f));
		Assert.Equal(5, sprite.sortingOrder);
		pan.MoveTo(V(2f, 0.5f));
		// Grabbed at 0.3, the piece keeps that offset: a finger at (2, 0.5) puts it at (1.7, 0.5).
		Assert.Equal(V(1.7f, 0.5f), stool.transform.position);
		pan.MoveTo(V(4.5f));
		// At finger 4.5 the piece would sit at 4.2, inside the table, so it snaps to the table
		// centre, completes and drops back to order 0.
		Assert.Equal(V(4f), stool.transform.position);
		Assert.Equal(Gameplay.Status.Complete, stool.GameplayStatus);
		Assert.Equal(0, sprite.sortingOrder);
		// Once complete, further drags and the release leave it in place, and the director is
		// complete a frame later.
		pan.MoveTo(V(8f));
		pan.End();
		Frames(1);
		Assert.Equal(V(4f), stool.transform.position);
		Assert.Equal(Gameplay.Status.Complete, sceneController.gameDirector.GameplayStatus);
	}

	[Fact]
	public void PieceIsDraggedOnlyInProcessAndDroppedOutsideReturns()
	{
		DragAndDrop stool = Stool();
		SpriteRenderer sprite = stool.GetComponent<SpriteRenderer>();
		SimplePanGesture pan = Pan(stool);
		// Before the first frame the gameplay has not started, so the drag is ignored.
		pan.Begin(V(0f));
		pan.MoveTo(V(4f));
		Assert.Equal(V(0f), stool.transform.position);

		Frames(1);
		pan.Begin(V(0f));
		pan.MoveTo(V(2f, 2f));
		Assert.Equal(V(2f, 2f), stool.transform.position);
		pan.End();
		// Released at (2, 2), above the table's box, so the piece returns to the origin and the
		// gameplay stays in process.
		Assert.Equal(V(0f), stool.transform.position);
		Assert.Equal(0, sprite.sortingOrder);
		Assert.Equal(Gameplay.Status.InProcess, stool.GameplayStatus);
	}

	SimplePanGesture Cart(out Mover cart)
	{
		Mover mover = null;
		BuildLevel(() => {
			mover = Play<Mover>(Obj("Cart", 0f));
			// The cart starts at x 0 and its target barn is at x 10.
			mover.target = Obj("Barn", 10f);
			mover.movingSound = new AudioClip { name = "creak" };
		});
		Frames(1);
		cart = mover;
		Pan(cart).Begin(V(0f));
		return Pan(cart);
	}

	[Fact]
	public void MoverFollowsDragAlongItsWayWithLoopingSoundAndSnapsToTarget()
	{
		Mover cart;
		SimplePanGesture pan = Cart(out cart);
		pan.MoveTo(V(3f, 2f));
		// Only x follows the finger, so (3, 2) moves the cart to (3, 0), and the loop plays while
		// moving.
		Assert.Equal(V(3f), cart.transform.position);
		Assert.True(Loop().isPlaying);
		pan.MoveTo(V(9f, -1f));
		// A finger at x 9 ends with the cart snapped onto the barn at 10 and the sound stopped.
		Assert.Equal(V(10f), cart.transform.position);
		Assert.Equal(Gameplay.Status.Complete, cart.GameplayStatus);
		Assert.False(Loop().isPlaying);
	}

	[Fact]
	public void MoverIgnoresBackwardDragStopsSoundWhenStalledAndSnapsWhenOvershooting()
	{
		Mover cart;
		SimplePanGesture pan = Cart(out cart);
		pan.MoveTo(V(-3f, 1f));
		// Dragging back past the start moves nothing and plays no sound.
		Assert.Equal(V(0f), cart.transform.position);
		Assert.Empty(EngineHost.SoundsPlayed);

		pan.MoveTo(V(-1f, 1f));
		// The cart moves by the forward change of the finger: -3 to -1 is +2, taking it from 0 to
		// 2.
		Assert.Equal(V(2f), cart.transform.position);
		Frames(12);
		// With the finger still, the loop is playing after 12 frames and stopped after 24.
		Assert.True(Loop().isPlaying);
		Frames(12);
		Assert.False(Loop().isPlaying);

		pan.MoveTo(V(30f));
		// An overshoot to 30 is clamped to the barn at 10.
		Assert.Equal(V(10f), cart.transform.position);
		Assert.Equal(Gameplay.Status.Complete, cart.GameplayStatus);
	}

	[Fact]
	public void SwipeScrubsPictureRotationByItsXWrappedIntoZeroToOne()
	{
		PictureRotator rotator = null;
		BuildLevel(() => {
			rotator = Play<PictureRotator>(Obj("Picture", 0f));
			rotator.gameObject.AddComponent<Animation>();
		});
		Frames(1);
		AnimationState clip = rotator.GetComponent<Animation>()["Picture Rotation"];
		SimplePanGesture pan = Pan(rotator);
		pan.Begin(V(0f));
		pan.MoveTo(V(0.25f, 3f));
		// Clip time is the finger's x wrapped into 0..1, and y is ignored: 0.25 gives 0.25 and
		// -0.3 gives 0.7. Speed 0 means only dragging moves it.
		Assert.Equal(0.25f, clip.time, 4);
		Assert.True(clip.enabled);
		Assert.Equal(1f, clip.weight);
		Assert.Equal(0f, clip.speed);
		pan.MoveTo(V(-0.3f));
		Assert.Equal(0.7f, clip.time, 4);
		pan.MoveTo(V(0.2f));
		Assert.Equal(0.2f, clip.time, 4);
	}

	// The background, child of the scene, is 20×10; the camera's box 10×6.
	GameScene Scroll(float backX)
	{
		GameScene scene = null;
		BuildLevel(() => {
			GameObject.Find("Main Camera").AddComponent<BoxCollider2D>().size = new Vector2(10f, 6f);
			scene = Add<GameScene>("Game Scene");
			scene.transform.position = V(0f, 0f, 1f);
			GameObject back = Obj("Background", 0f, 20f, 10f);
			back.transform.SetParent(scene.transform);
			// Scene x plus this offset must stay within ±5 so the 20-wide background covers the
			// 10-wide camera. Scene y must stay within ±2 (10 against 6).
			back.transform.localPosition = V(backX);
			scene.sceneScroll = back.AddComponent<SceneScroll>();
			scene.sceneScroll.isEnabled = true;
		});
		return scene;
	}

	[Fact]
	public void ScenePansWithFingerClampedToBackground()
	{
		GameScene scene = Scroll(0f);
		SimplePanGesture pan = Pan(scene.sceneScroll);
		pan.Begin(V(0f));
		pan.MoveTo(V(3f, 1f));
		// The scene follows the finger's movement and keeps its z of 1.
		Assert.Equal(V(3f, 1f, 1f), scene.transform.position);
		pan.MoveTo(V(13f, -9f));
		// (13, -9) is clamped to the limits (5, -2).
		Assert.Equal(V(5f, -2f, 1f), scene.transform.position);
	}

	[Fact]
	public void ScenePositionIsClampedOnLoadAndWhenSet()
	{
		GameScene scene = Scroll(8f);
		// With the background offset 8, scene x may range from -13 to -3, so 0 is pulled to -3 on
		// load.
		Assert.Equal(V(-3f, 0f, 1f), scene.transform.position);
		scene.SetPosition(V(-20f, 7f));
		// SetPosition applies the same clamp: (-20, 7) becomes (-13, 2).
		Assert.Equal(V(-13f, 2f, 1f), scene.transform.position);
	}

	static T Toy<T>(string name, float x, out Animator animator) where T : MonoBehaviour, new()
	{
		GameObject go = Obj(name, x);
		animator = go.AddComponent<Animator>();
		return go.AddComponent<T>();
	}

	static void Circle(SimplePanGesture pan, Vector3 center, int steps, double degrees)
	{
		// steps + 1 points on a unit circle from angle 0, each turned by degrees. The first point
		// begins the pan.
		for (int i = 0; i <= steps; i++)
		{
			double a = i * degrees * System.Math.PI / 180;
			Vector3 point = center + V((float)System.Math.Cos(a), (float)System.Math.Sin(a));
			if (i == 0) pan.Begin(point); else pan.MoveTo(point);
		}
	}

	static bool Is(Animator animator, string state)
	{
		return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void ToysFollowTurnAndRubUnderTheFinger()
	{
		LightPan light = null;
		Animator madlen = null, feste = null;
		BuildLevel(() => {
			light = Obj("Candle", 0f).AddComponent<LightPan>();
			light.shadow = new GameObject("Shadow");
			Toy<MadlenSpine>("Madlen", 3f, out madlen).AnimatorMadlen = madlen;
			Toy<FesteRub>("Feste", -3f, out feste).animatorFeste = feste;
		});
		SimplePanGesture pan = Pan(light);
		pan.Begin(V(0f));
		pan.MoveTo(V(1f, 2f));
		Assert.Equal(V(1f, 2f), light.transform.position);
		Assert.True(light.shadow.activeSelf);
		pan.End();
		// On release the candle returns to its start and the shadow is hidden.
		Assert.Equal(V(0f), light.transform.position);
		Assert.False(light.shadow.activeSelf);

		// 37 steps of -30° is 1110°, a little over three clockwise turns, which makes Madlen
		// prepare to scream.
		Circle(Pan(madlen), V(3f), 37, -30);
		Assert.True(Is(madlen, "PrepareToScream"));

		pan = Pan(feste);
		pan.Begin(V(-3.4f));
		pan.MoveTo(V(-2.6f));
		pan.MoveTo(V(-3.4f));
		// One 0.8-wide stroke and its reversal make Feste jump.
		Assert.True(Is(feste, "Jump"));
	}

	[Fact]
	public void MadlenHealsWhenTurnedTheOtherWayThenIdlesAfterTwoSeconds()
	{
		Animator madlen = null;
		BuildLevel(() => Toy<MadlenSpine>("Madlen", 0f, out madlen).AnimatorMadlen = madlen);
		Circle(Pan(madlen), V(0f), 37, 30);
		Assert.True(Is(madlen, "Heal"));
		// Seven quarter-second frames (1.75 s) still show Heal, and two more (2.25 s) show Idle.
		Frames(7, 0.25f);
		Assert.True(Is(madlen, "Heal"));
		Frames(2, 0.25f);
		Assert.True(Is(madlen, "Idle"));
	}

	[Fact]
	public void FesteJumpsOnlyPastThresholdWithinOneRubAndIdlesOnRelease()
	{
		Animator feste = null;
		BuildLevel(() => Toy<FesteRub>("Feste", 0f, out feste).animatorFeste = feste);
		SimplePanGesture pan = Pan(feste);
		pan.Begin(V(0f));
		for (int i = 1; i <= 40; i++)
		{
			pan.MoveTo(V((i % 2) * 0.09f));
		}
		pan.MoveTo(V(0.4f));
		// The 0.09 strokes reverse while short, and the final 0.4 stroke is never reversed, so no
		// jump happens.
		Assert.False(Is(feste, "Jump"));
		pan.End();
		pan.Begin(V(-0.4f));
		pan.MoveTo(V(0.4f));
		Assert.False(Is(feste, "Jump"));
		pan.MoveTo(V(0.1f));
		// A stroke from -0.4 to 0.4 alone does not jump. Reversing it then does.
		Assert.True(Is(feste, "Jump"));
		pan.End();
		Assert.True(Is(feste, "Idle"));
	}
}
