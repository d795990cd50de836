using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects through AudioSources on child objects of the
/// singletons' object: one "Music" source, and "SFX n" sources made as more effects play at once
/// (a source is reused once its sound has ended).
/// Music is played by name from a pool of clips that LoadSound fills (the name is the sound
/// asset's name, e.g. "Audio/Music/music_splash.wav"); effects are played by clip and answered
/// with a sound index (from 1; 0 means nothing played) that IsSfxPlaying and StopSfxBySoundIndex
/// take. The music and effects preferences are kept in the PREFERENCES store of KeyValueStorage,
/// on by default: with music off, music keeps its place but is silent; with effects off, no effect
/// plays.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	private const string MusicPreferenceKey = "MusicAllowed";
	private const string SfxPreferenceKey = "SFXAllowed";

	/// <summary>Index answered when no sound was played.</summary>
	private const ulong NoSound = 0;

	private readonly Dictionary<string, AudioClip> audioPool = new Dictionary<string, AudioClip>();

	private AudioSource _musicSource;
	private string currentMusicName;
	private bool musicPaused;

	private readonly List<AudioSource> sfxSources = new List<AudioSource>();
	private readonly AudioIndexer audioIndexer = new AudioIndexer();
	// Effects waiting out their delay: the sound index waiting on each source (a source waits for
	// one sound at most, as playing on it cancels what it waited for).
	private readonly Dictionary<AudioSource, ulong> delayedSfx = new Dictionary<AudioSource, ulong>();

	private AudioSource musicSource
	{
		get
		{
			if (_musicSource == null)
			{
				_musicSource = NewSource("Music");
			}
			return _musicSource;
		}
	}

	private AudioSource NewSource(string objectName)
	{
		GameObject go = new GameObject(objectName);
		go.transform.SetParent(transform);
		return go.AddComponent<AudioSource>();
	}

	#region Preferences
	public bool IsMusicPreferenceOn()
	{
		return KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>(MusicPreferenceKey, true);
	}

	public bool IsSFXPreferenceOn()
	{
		return KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).GetValue<bool>(SfxPreferenceKey, true);
	}

	/// <summary>
	/// Stores the preference. Turning music off silences the current music; turning it on again
	/// restarts the current looping music (unless it is paused).
	/// </summary>
	public void SetMusicAllowed(bool allowed)
	{
		KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>(MusicPreferenceKey, allowed);
		if (!allowed)
		{
			musicSource.Stop();
		}
		else if (currentMusicName != null && !musicPaused && musicSource.clip != null && musicSource.loop && !musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	/// <summary>
	/// Stores the preference; turning effects off stops every effect playing or waiting.
	/// </summary>
	public void SetSFXAllowed(bool allowed)
	{
		KeyValueStorage.Instance(KeyValueStorage.Storage.PREFERENCES).SetValue<bool>(SfxPreferenceKey, allowed);
		if (!allowed)
		{
			StopAllSfx();
		}
	}
	#endregion

	#region Sound pool
	/// <summary>
	/// Loads the clip of a sound asset into the pool under its name: from Resources for a negative
	/// bundle id, from the asset bundle otherwise (through a SoundProxy). A name already in the
	/// pool is not loaded again; a clip that cannot be found is logged and left out.
	/// </summary>
	public IEnumerator LoadSound(string soundName, int bundleId)
	{
		if (string.IsNullOrEmpty(soundName))
		{
			Log.Warning("AudioManager.LoadSound: no sound name given (bundle {0})", bundleId);
			yield break;
		}
		if (IsSoundLoaded(soundName))
		{
			yield break;
		}

		GameObject loader = new GameObject("[AUDIO] " + soundName);
		loader.transform.SetParent(transform);
		SoundProxy proxy = loader.AddComponent<SoundProxy>();
		yield return StartCoroutine(proxy.ChangeAssetCoroutine(soundName, bundleId));
		AudioClip clip = proxy.audioClip;
		Destroy(loader);

		if (clip == null)
		{
			Log.Error("AudioManager.LoadSound: could not load '{0}' (bundle {1})", soundName, bundleId);
			yield break;
		}
		audioPool[soundName] = clip;
	}

	private bool IsSoundLoaded(string soundName)
	{
		AudioClip clip;
		return soundName != null && audioPool.TryGetValue(soundName, out clip) && clip != null;
	}

	/// <summary>
	/// Drops the clip from the pool; the music stops first when it is that clip.
	/// </summary>
	public void UnloadSoundFromAudioPool(string soundName)
	{
		if (string.IsNullOrEmpty(soundName))
		{
			return;
		}
		if (soundName == currentMusicName)
		{
			StopMusic();
		}
		audioPool.Remove(soundName);
	}
	#endregion

	#region Music
	/// <summary>
	/// Loops the pooled clip of that name as music. The same music already playing goes on
	/// undisturbed; a name not loaded is logged and changes nothing.
	/// </summary>
	public void PlayMusic(string soundName)
	{
		StartMusic(soundName, true);
	}

	/// <summary>
	/// Plays the pooled clip of that name once as music.
	/// </summary>
	public void PlayMusicAndDontLoop(string soundName)
	{
		StartMusic(soundName, false);
	}

	private void StartMusic(string soundName, bool loop)
	{
		AudioClip clip;
		if (soundName == null || !audioPool.TryGetValue(soundName, out clip) || clip == null)
		{
			Log.Warning("AudioManager: music '{0}' is not loaded; call LoadSound first", soundName);
			return;
		}

		AudioSource source = musicSource;
		if (currentMusicName == soundName && source.clip == clip && source.loop == loop && !musicPaused && source.isPlaying)
		{
			return;
		}

		source.Stop();
		currentMusicName = soundName;
		musicPaused = false;
		source.clip = clip;
		source.loop = loop;
		if (IsMusicPreferenceOn())
		{
			source.Play();
		}
	}

	public void StopMusic()
	{
		if (_musicSource != null)
		{
			_musicSource.Stop();
		}
		currentMusicName = null;
		musicPaused = false;
	}

	public void PauseMusic()
	{
		if (currentMusicName == null)
		{
			return;
		}
		musicSource.Pause();
		musicPaused = true;
	}

	public void ResumeMusic()
	{
		if (!musicPaused)
		{
			return;
		}
		musicPaused = false;
		if (IsMusicPreferenceOn())
		{
			musicSource.UnPause();
		}
	}

	#endregion

	#region Sound effects
	/// <summary>
	/// Plays an effect after delaySeconds (0: at once), on the given channel (index of an SFX
	/// source) or, for -1, on the first source that is idle. Answers the sound's index, or NoSound
	/// when there is no clip or effects are off.
	/// </summary>
	public ulong PlaySfx(AudioClip clip, float delaySeconds, int channel, bool loop)
	{
		if (clip == null)
		{
			Log.Warning("AudioManager.PlaySfx: no clip");
			return NoSound;
		}
		if (!IsSFXPreferenceOn())
		{
			return NoSound;
		}

		AudioSource source = TakeSfxSource(channel);
		// The source's earlier sounds have ended or are cut off here.
		delayedSfx.Remove(source);
		source.Stop();
		audioIndexer.RemoveSfxByAudioSource(source);

		ulong soundIndex = audioIndexer.AddSound(source, clip);
		source.clip = clip;
		source.loop = loop;
		if (delaySeconds > 0f)
		{
			delayedSfx[source] = soundIndex;
			StartCoroutine(PlayDelayed(soundIndex, source, delaySeconds));
		}
		else
		{
			source.Play();
		}
		return soundIndex;
	}

	private IEnumerator PlayDelayed(ulong soundIndex, AudioSource source, float delaySeconds)
	{
		yield return new WaitForSeconds(delaySeconds);
		// Stopped (or its source taken) while waiting.
		if (!RemoveDelayed(source, soundIndex))
		{
			yield break;
		}
		if (source != null)
		{
			source.Play();
		}
	}

	private AudioSource TakeSfxSource(int channel)
	{
		if (channel >= 0)
		{
			while (sfxSources.Count <= channel)
			{
				sfxSources.Add(NewSource("SFX " + sfxSources.Count));
			}
			return sfxSources[channel];
		}

		for (int i = 0; i < sfxSources.Count; i++)
		{
			AudioSource source = sfxSources[i];
			if (!source.isPlaying && !delayedSfx.ContainsKey(source))
			{
				return source;
			}
		}

		AudioSource newSource = NewSource("SFX " + sfxSources.Count);
		sfxSources.Add(newSource);
		return newSource;
	}

	/// <summary>True when the source waits to play that sound.</summary>
	private bool IsDelayed(AudioSource source, ulong soundIndex)
	{
		ulong waiting;
		return !ReferenceEquals(source, null) && delayedSfx.TryGetValue(source, out waiting) && waiting == soundIndex;
	}

	/// <summary>Ends the source's wait when it waits for that sound; answers whether it did.</summary>
	private bool RemoveDelayed(AudioSource source, ulong soundIndex)
	{
		return IsDelayed(source, soundIndex) && delayedSfx.Remove(source);
	}

	/// <summary>
	/// True while the sound is waiting out its delay or playing (looping ones until stopped).
	/// </summary>
	public bool IsSfxPlaying(ulong soundIndex)
	{
		AudioIndexer.SfxData data = audioIndexer.GetSfxDataBySoundIndex(soundIndex);
		if (data == null || data.source == null)
		{
			return false;
		}
		if (IsDelayed(data.source, soundIndex))
		{
			return true;
		}
		return data.source.clip == data.clip && data.source.isPlaying;
	}

	/// <summary>
	/// Stops the sound of that index; an unknown or finished index changes nothing.
	/// </summary>
	public void StopSfxBySoundIndex(ulong soundIndex)
	{
		AudioIndexer.SfxData data = audioIndexer.GetSfxDataBySoundIndex(soundIndex);
		if (data == null)
		{
			return;
		}
		RemoveDelayed(data.source, soundIndex);
		if (data.source != null && data.source.clip == data.clip)
		{
			data.source.Stop();
		}
		audioIndexer.RemoveSfxByIndex(soundIndex);
	}

	/// <summary>
	/// Stops every sound; each waiting one is among the active indexes, so none is left waiting.
	/// </summary>
	private void StopAllSfx()
	{
		foreach (ulong soundIndex in audioIndexer.GetAllActiveSoundIndexes().ToArray())
		{
			StopSfxBySoundIndex(soundIndex);
		}
	}
	#endregion
}
