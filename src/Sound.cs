using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds at the sound volume setting. The clips that cutscene stages name are
/// cached from Resources/Sounds up front; a stage tagged "Sound" with the act "Play" plays the one
/// named in its String.
/// </summary>
public class Sound : MonoBehaviour
{
	static Sound instance;

	public static Sound Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Sound");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Sound>();
			}
			return instance;
		}
	}

	AudioSource oneShots;
	Dictionary<string, AudioClip> cache = new Dictionary<string, AudioClip>();
	Dictionary<AudioClip, AudioSource> loops = new Dictionary<AudioClip, AudioSource>();

	void Awake()
	{
		oneShots = gameObject.AddComponent<AudioSource>();
	}

	public void AddClipToCache(string clipName)
	{
		if (!cache.ContainsKey(clipName))
		{
			cache[clipName] = Resources.Load<AudioClip>("Sounds/" + clipName);
			if (cache[clipName] == null)
			{
				Debug.LogWarningFormat("Sound '{0}' not found", clipName);
			}
		}
	}

	public void Play(EventArgs args)
	{
		AddClipToCache(args.String);
		Play(cache[args.String]);
	}

	public void Play(AudioClip clip)
	{
		if (clip != null)
		{
			oneShots.PlayOneShot(clip, Game.GetVolumeSound());
		}
	}

	public void PlayLoop(AudioClip clip)
	{
		AudioSource source;
		if (!loops.TryGetValue(clip, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			source.loop = true;
			loops[clip] = source;
		}
		source.volume = Game.GetVolumeSound();
		source.Play();
	}

	public void StopLoop(AudioClip clip)
	{
		AudioSource source;
		if (loops.TryGetValue(clip, out source))
		{
			source.Stop();
		}
	}
}
