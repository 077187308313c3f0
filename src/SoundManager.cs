/*
 * Music plays on a looping source, and effects play as one-shots on a second source, so effects
 * can overlap each other and the music. Each setter writes its PlayerPrefs key and then re-applies
 * all four settings. A missing key means full volume and enabled.
 */
using UnityEngine;

/// <summary>
/// Background music and sound effects. Clips are loaded by name from Resources/Sounds; volumes and
/// on/off are kept in PlayerPrefs and applied to the two sources.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource bgSource;
	public AudioSource sfxSource;
	public AudioClip gamePlayBg;
	public AudioClip mainMenuBg;

	void Awake()
	{
		// A manager made on demand has no sources assigned.
		if (bgSource == null)
		{
			bgSource = gameObject.AddComponent<AudioSource>();
			bgSource.loop = true;
		}
		if (sfxSource == null)
		{
			sfxSource = gameObject.AddComponent<AudioSource>();
		}
		// applySettings uses both sources, so it must run after they are created.
		applySettings();
	}

	public void playBgSound(AudioClip clip)
	{
		bgSource.clip = clip;
		// Play restarts the clip from its start, even when it is already playing.
		bgSource.Play();
	}

	public void StopbgSound()
	{
		bgSource.Stop();
	}

	public void StartbgSound()
	{
		bgSource.Play();
	}

	public void playSfx(Sfx sfx)
	{
		// The enum name is the file name; for example, Sfx.buttonClick loads "Sounds/buttonClick".
		playClip(sfx.ToString());
	}

	public void playSound(AudioClipName clip)
	{
		playClip(clip.ToString());
	}

	public void playEnemyTaunt()
	{
		playClip("EnemyTaunt");
	}

	public void playPlayerTaunt()
	{
		playClip("PlayerTaunt");
	}

	void playClip(string clipName)
	{
		// The clip is loaded again on every call, with no caching.
		sfxSource.PlayOneShot(Resources.Load("Sounds/" + clipName, typeof(AudioClip)) as AudioClip);
	}

	public float Getsound()
	{
		return PlayerPrefs.GetFloat("MusicVolume", 1f);
	}

	public float GetSFx()
	{
		return PlayerPrefs.GetFloat("SfxVolume", 1f);
	}

	public void SetSound(float value)
	{
		PlayerPrefs.SetFloat("MusicVolume", value);
		applySettings();
	}

	public void SetSFX(float value)
	{
		PlayerPrefs.SetFloat("SfxVolume", value);
		applySettings();
	}

	public bool getMusicIsEnable()
	{
		// Any stored value other than 1 counts as disabled.
		return PlayerPrefs.GetInt("MusicEnabled", 1) == 1;
	}

	public bool getSfxEnalbled()
	{
		return PlayerPrefs.GetInt("SfxEnabled", 1) == 1;
	}

	public void setMusicEnables(bool value)
	{
		PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
		applySettings();
	}

	public void setSfxEnabled(bool value)
	{
		PlayerPrefs.SetInt("SfxEnabled", value ? 1 : 0);
		applySettings();
	}

	void applySettings()
	{
		bgSource.volume = Getsound();
		// Muting keeps the volume, so turning sound back on restores the saved level.
		bgSource.mute = !getMusicIsEnable();
		sfxSource.volume = GetSFx();
		sfxSource.mute = !getSfxEnalbled();
	}

	protected override void OnEnableCallback()
	{
	}

	protected override void OnApplicationQuitCallback()
	{
	}
}
