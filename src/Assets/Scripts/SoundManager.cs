/*
 * Keeps a single SoundManager alive across scene loads by destroying duplicates. It plays effects
 * and music on separate AudioSources, so an effect need not interrupt the current track.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource efxSource;
	public AudioSource musicSource;
	public static SoundManager instance = null;

	void Awake()
	{
		
		if(instance == null)
			instance = this;
		else if(instance != this)
			Destroy(gameObject);
		
		DontDestroyOnLoad(gameObject);
	}

	public void PlaySfx(AudioClip clip)
	{
		efxSource.clip = clip;
		efxSource.Play();
	}

	public void PlayMusic(AudioClip clip)
	{
		musicSource.Stop();
		musicSource.clip = clip;
		musicSource.Play();
	}
}
