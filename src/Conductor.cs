using UnityEngine;

/// <summary>
/// The music player. The pause button divides Volume by 3 on pause and multiplies it back on
/// resume; the music plays at Volume times the music volume setting.
/// </summary>
public class Conductor : MonoBehaviour
{
	public AudioClip music;
	public float Volume = 1f;

	AudioSource audioSource;

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = music;
		audioSource.loop = true;
		SetVolume();
		audioSource.Play();
	}

	void Update()
	{
		SetVolume();
	}

	void SetVolume()
	{
		audioSource.volume = Volume * Game.GetVolumeMusic();
	}
}
