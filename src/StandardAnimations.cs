using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades, pulses and alpha changes shared by the game's scripts. They run in scaled time, as
/// coroutines of one runner that outlives level loads.
/// </summary>
public class StandardAnimations : MonoBehaviour
{
	static StandardAnimations runner;

	static StandardAnimations Runner
	{
		get
		{
			if (runner == null)
			{
				GameObject go = new GameObject("StandardAnimations");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<StandardAnimations>();
			}
			return runner;
		}
	}

	/// <summary>Switches the object on and fades its sprites in.</summary>
	public static void DoAppearance(GameObject obj, float time)
	{
		obj.SetActive(true);
		SpriteRenderer[] renderers = obj.GetComponentsInChildren<SpriteRenderer>();
		Run(time, k => SetAlpha(renderers, k), null);
	}

	/// <summary>Fades the object's sprites out, then switches it off.</summary>
	public static void DoVanishing(GameObject obj, float time)
	{
		SpriteRenderer[] renderers = obj.GetComponentsInChildren<SpriteRenderer>();
		Run(time, k => SetAlpha(renderers, 1f - k), () => obj.SetActive(false));
	}

	/// <summary>Fades the object's UI images out and disables them; the object itself stays.</summary>
	public static void DoVanishingUI(GameObject obj, float time)
	{
		Image[] images = obj.GetComponentsInChildren<Image>();
		Run(time, k => {
			foreach (Image image in images)
			{
				image.color = new Color(image.color.r, image.color.g, image.color.b, 1f - k);
			}
		}, () => {
			foreach (Image image in images)
			{
				image.enabled = false;
			}
		});
	}

	/// <summary>Pulses the scale up by a tenth and back over 0.1 s, then calls back.</summary>
	public static void DoScale(GameObject obj, Action callback = null)
	{
		Vector3 scale = obj.transform.localScale;
		Run(0.1f, k => obj.transform.localScale = scale * (1f + 0.1f * (1f - Mathf.Abs(2f * k - 1f))), callback);
	}

	public static void DoChangeAlpha(SpriteRenderer renderer, float time, float from, float to)
	{
		Run(time, k => renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, Mathf.Lerp(from, to, k)), null);
	}

	static void SetAlpha(SpriteRenderer[] renderers, float alpha)
	{
		foreach (SpriteRenderer renderer in renderers)
		{
			renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, alpha);
		}
	}

	static void Run(float time, Action<float> step, Action done)
	{
		Runner.StartCoroutine(Animate(time, step, done));
	}

	/// <summary>Steps from 0 to 1 over time, ending on 1 whatever the frame lengths.</summary>
	static IEnumerator Animate(float time, Action<float> step, Action done)
	{
		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			step(t / time);
			yield return null;
		}
		step(1f);
		if (done != null)
		{
			done();
		}
	}
}
