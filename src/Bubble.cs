/*
 * Shows a clickable speech bubble for cutscene text. Print fills the label from ClerkGame, places
 * the UI bubble at the screen projection of a world point, mirrors it at random and shows it. A
 * GAF animation object is detached into world space and kept matched to the bubble's position and
 * mirroring, including when the game camera resizes. A click plays that animation, clears the
 * text, tells the CutscenePlayer to advance and re-arms clicks after a delay, and isClicable
 * blocks repeat clicks in the meantime. Bubble.instance holds the last awakened bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GAF.Core;

public class Bubble : MonoBehaviour
{
	public static Bubble instance = null;
	public GameCamera gameCamera;
    public Text textLabel;
    public GameObject prefubAnimation;
    private int indexSound;
    public AudioClip[] sounds;
    public AudioClip audioMissClick;
    public SpriteRenderer bubbleHighlight;
	public CutscenePlayer cutscenePlayer;
	public GameObject buttonMissClick;
	public float timeAnimationDelay = 0.1f;
	public float partOfText = 0.5f;
	public float soundDelay = 0.1f;
	public float clickDelay = 0.5f;
	public float highlightMissclickTime = 0.5f;
	public float highlightMissclickIntensity = 0.5f;
	public float highlightPrintTime = 0.5f;
	public float highlightPrintIntensity = 0.2f;

	private bool isClicable;
	private int textId;

	public Vector3 position
	{
		set
		{
            transform.position = Camera.main.WorldToScreenPoint(value);
            prefubAnimation.transform.position = value;
		}
	}

	void Awake()
	{
		instance = this;

		gameCamera.SizeChanged += OnCameraSizeChanged;

		GAFMovieClip mc = prefubAnimation.GetComponentInChildren<GAFMovieClip>();
		mc.gotoAndStop(0);

        // The animation is detached from its parent so its world position and scale are set
        // directly rather than inherited.
        prefubAnimation.transform.SetParent(null);

        bubbleHighlight.color = new Color(bubbleHighlight.color.r, bubbleHighlight.color.g, bubbleHighlight.color.b, 0.0f);

		Hide();
	}

	public void Print(int strid, Vector3 positonNew)
	{
		textId = strid;
		textLabel.text = ClerkGame.GetText(textId);
		Historian.BubblePrint(textId);
		
		position = positonNew;

		// Random.Range with ints excludes 3, so cases 0, 1 and default can each occur. Flips are
		// applied to the current scale, so they accumulate across prints.
		int random = Random.Range(0, 3);
		Vector3 scale;
		switch (random)
		{
		case 0:
			scale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			break;
		case 1:
			scale = new Vector3(transform.localScale.x, -transform.localScale.y, transform.localScale.z);
			break;
		default:
			scale = new Vector3(-transform.localScale.x, -transform.localScale.y, transform.localScale.z);
			break;
		}

		transform.localScale = scale;
		
		textLabel.transform.localScale = scale;

		// Animation scale grows with camera size: at orthographic size 7.65 it is 0.015, and at
		// 15.3 it is 0.03. The signs copy the bubble's mirroring.
		float scaleFactor = 0.015f * Camera.main.orthographicSize / 7.65f;
		prefubAnimation.transform.localScale = new Vector3(scaleFactor * Mathf.Sign(scale.x), scaleFactor * Mathf.Sign(scale.y), Mathf.Sign(scale.z));
        
		GetComponent<Image>().enabled = true;
		if (!isActiveAndEnabled)
		{
			setEnabled(true);
		}
        
		StandardAnimations.DoChangeAlpha(bubbleHighlight, highlightPrintTime, highlightPrintIntensity / 3, 0.0f);

		isClicable = true;
	}
	
	public void Hide()
	{
		setEnabled(false);
	}
	
	public void OnClick()
	{
		if (isClicable)
		{
			Historian.BubbleClick(textId);
			isClicable = false;
			ShowAnimation();

			StartCoroutine(SoundDelay());
		}
	}

	public void OnMissClick()
	{
        StandardAnimations.DoScale(gameObject);
        StandardAnimations.DoChangeAlpha(bubbleHighlight, highlightMissclickTime, highlightMissclickIntensity, 0.0f);
        Sound.Instance.Play(audioMissClick);
	}

    public void OnCameraSizeChanged()
    {
        prefubAnimation.transform.position = Camera.main.ScreenToWorldPoint(transform.position);
        float scaleFactor = 0.015f * Camera.main.orthographicSize / 7.65f;
        prefubAnimation.transform.localScale = new Vector3(scaleFactor * Mathf.Sign(transform.localScale.x), scaleFactor * Mathf.Sign(transform.localScale.y), Mathf.Sign(transform.localScale.z));
    }
    
	private void setEnabled(bool value)
	{
		if (value)
		{
			CustomCursor.SetState(CustomCursor.CursorState.Usual);
		}
		else
		{
			CustomCursor.SetState(CustomCursor.CursorState.Uninteractive);
            CustomCursor.SetIsInteractiveStatic(false);
        }
		gameObject.SetActive(value);
		textLabel.gameObject.SetActive(value);
		buttonMissClick.SetActive(value);
        
        // When showing, the animation is activated before the clip rewinds to frame 0, and when
        // hiding it is deactivated afterwards, so the rewind runs while it is active either way.
        if (value)
        {
            prefubAnimation.SetActive(value);
        }
        var mc = prefubAnimation.GetComponentInChildren<GAFMovieClip>();
        if (mc != null)
        {
            mc.gotoAndStop(0);
        }
        if (!value)
        {
            prefubAnimation.SetActive(value);
        }
	}
	
	private void ShowAnimation()
	{
		GetComponent<Image>().enabled = false;
		
		GAFMovieClip mc = prefubAnimation.GetComponentInChildren<GAFMovieClip>();
		mc.gotoAndPlay(0);
		// Removed first so clicks do not stack handlers; the handler does nothing.
		mc.on_stop_play -= AnimationEnd;
		mc.on_stop_play += AnimationEnd;
		StartCoroutine(AnimationEnd());
	}
	
	private void AnimationEnd(IGAFMovieClip mc)
	{}
	
	/// <summary>
	/// With the default values, the text clears after 0.05 s, the cutscene advances at 0.1 s and
	/// clicks re-arm at 0.6 s.
	/// </summary>
	private IEnumerator AnimationEnd()
	{
		yield return new WaitForSeconds(timeAnimationDelay * partOfText);
		textLabel.text = string.Empty;
		yield return new WaitForSeconds(timeAnimationDelay * (1.0f - partOfText));
		cutscenePlayer.OnClicked();
		yield return new WaitForSeconds(clickDelay);
		isClicable = true;
	}
	
	private IEnumerator SoundDelay()
	{
		yield return new WaitForSeconds(soundDelay);
        Sound.Instance.Play(sounds[indexSound]);
        // Clips play in round-robin order, so with three sounds the indices go 0, 1, 2, 0.
        indexSound = (indexSound + 1) % sounds.Length;
    }
}
