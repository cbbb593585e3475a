/*
 * Plays music and sound effects through two audio sources that the manager adds to its own object
 * when it wakes, taking volume and mute from GameSetting; the static methods reach these sources
 * through the singleton Instance. Clips load from Resources by kind and number, so PlayMusic(3,
 * true) loads "Sounds/music3".
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	public AudioSource musicSource;
	public AudioSource soundSource;

	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		soundSource = gameObject.AddComponent<AudioSource>();
		musicSource.volume = GameSetting.musicVolumn;
		musicSource.mute = (GameSetting.muteMusic == 1);
		soundSource.volume = GameSetting.soundVolumn;
		soundSource.mute = (GameSetting.muteSound == 1);
	}

	static AudioClip LoadClip(string kind, int index)
	{
		return Resources.Load("Sounds/" + kind + index.ToString(), typeof(AudioClip)) as AudioClip;
	}

	public static void PlayMusic(int index, bool loop)
	{
		AudioSource music = Instance.musicSource;
		AudioClip clip = LoadClip("music", index);
		// Asking for the music that is already playing leaves it going rather than restarting it.
		if (music.isPlaying && music.clip == clip)
		{
			return;
		}
		music.clip = clip;
		music.loop = loop;
		music.Play();
	}

	public static void PlaySound(int index)
	{
		AudioSource sound = Instance.soundSource;
		sound.clip = LoadClip("sound", index);
		sound.loop = false;
		sound.Play();
	}

	public static void SetSoundVolumn(float volumn)
	{
		Instance.soundSource.volume = volumn;
	}

	public static void SetMusicVolum(float volumn)
	{
		Instance.musicSource.volume = volumn;
	}

	public static void MuteSound(bool mute)
	{
		Instance.soundSource.mute = mute;
	}

	public static void MuteMusic(bool mute)
	{
		Instance.musicSource.mute = mute;
	}
}
