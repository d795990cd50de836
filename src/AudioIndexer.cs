/*
 * Hands out increasing ulong handles for sounds and keeps three views of them: handle to source
 * and clip, the list of live handles, and each AudioSource's handles. A sound can then be dropped
 * by its handle, or every sound of one source at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioIndexer
{
    ulong sfxCounter;

    Dictionary<ulong, SfxData> audioIndexer = new Dictionary<ulong, SfxData>();

    List<ulong> activeAudioIndexes = new List<ulong>();

    Dictionary<AudioSource, List<ulong>> soundIndexes = new Dictionary<AudioSource, List<ulong>>();

    /// <summary>
    /// Returns the live list itself, so callers see later additions and removals.
    /// </summary>
    public List<ulong> GetAllActiveSoundIndexes()
    {
        return activeAudioIndexes;
    }

    public ulong AddSound(AudioSource source, AudioClip clip)
    {
        // Pre-increment makes the first handle 1, so 0 is never issued.
        var index = ++sfxCounter;

        audioIndexer.Add(index, new SfxData { source = source, clip = clip });

        activeAudioIndexes.Add(index);

        if (!soundIndexes.ContainsKey(source))
            soundIndexes[source] = new List<ulong>();

        soundIndexes[source].Add(index);

        return index;
    }

    public SfxData GetSfxDataBySoundIndex(ulong soundIndex)
    {
        return audioIndexer.TryGetValue(soundIndex);
    }

    /// <summary>
    /// Returns false for an unknown handle; otherwise removes it from all three collections.
    /// </summary>
    public bool RemoveSfxByIndex(ulong soundIndex)
    {
        SfxData sfx = new SfxData();
        if (!audioIndexer.TryGetValue(soundIndex, out sfx))
            return false;

        var source = sfx.source;
        audioIndexer.Remove(soundIndex);
        activeAudioIndexes.Remove(soundIndex);

        soundIndexes[source].Remove(soundIndex);

        return true;
    }

	public bool RemoveSfxByAudioSource(AudioSource source) {
		if (!soundIndexes.ContainsKey(source))
			return false;

		// Each of the source's handles is dropped from the other two collections before the source
		// entry itself is removed.
		var indexes = soundIndexes[source];
		for (int i = 0, im = indexes.Count; i < im; i++) {
			audioIndexer.Remove(indexes[i]);
			activeAudioIndexes.Remove(indexes[i]);
		}
        
		soundIndexes.Remove(source);

		return true;
	}

    public class SfxData
    {
        public AudioSource source;
        public AudioClip clip;
    }
}
