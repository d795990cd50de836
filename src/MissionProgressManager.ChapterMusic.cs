/*
 * Coroutine that resolves a chapter's music key and plays that clip through AudioManager. With no
 * chapter id it reads the currently loaded chapter's chapter music key; with an id it looks the
 * chapter up and takes the comic or the chapter key, and stops with an error if the chapter is
 * unknown. An empty key falls back to the general config's mission map key. That key is then
 * resolved through the sound asset table, and the clip is loaded before it is played.
 */
using System.Collections;
using System.Collections.Generic;

public partial class MissionProgressManager
{
    public IEnumerator PlayChapterMusic(string chapterId = null, bool playComicMusic = false)
    {
        string musicKey = null;

        if (string.IsNullOrEmpty(chapterId))
        {
            // Current chapter
            if (MissionProgressManager.instance.currentLoadedChapter != null)
            {
                musicKey = MissionProgressManager.instance.currentLoadedChapter.chapterMusicKey;
            }
        }
        else
        {
            // Specific chapter
            var chapterDM = ClientDataModel.current.pveChaptersDM.TryGetValue(chapterId);
            if (chapterDM != null)
            {
                // The playComicMusic flag picks the key only on this branch; without a chapter id,
                // the chapter music key is used even when the flag is set.
                musicKey = playComicMusic
                    ? chapterDM.comicMusicKey
                    : chapterDM.chapterMusicKey;
            }
            else
            {
                Log.Error("Chapter '{0}' not found to play its music.", chapterId);
                yield break;
            }
        }

        // Fallback to default music if not set
        if (string.IsNullOrEmpty(musicKey))
        {
            musicKey = ClientDataModel.current.generalConfigDM.missionMapBackgroundMusicKey;
        }

        Log.Debug( "Playing musickey '{0}' for chapter '{1}'", musicKey, chapterId );

        SoundAssetDM musicSoundAssetData;
        if (!string.IsNullOrEmpty(musicKey) &&
            ClientDataModel.current.soundAssetsDM.TryGetValue(musicKey, out musicSoundAssetData))
        {
            var musicClipName = musicSoundAssetData.soundAssetName;
            // Waiting on the load coroutine makes sure the clip is loaded before either play call
            // uses its name.
            yield return StartCoroutine(AudioManager.instance.LoadSound(musicSoundAssetData.soundAssetName, musicSoundAssetData.soundAssetBundleId));

            if (playComicMusic)
            {
                // Comic music uses the non-looping play call, and chapter music uses the regular
                // PlayMusic call.
                AudioManager.instance.PlayMusicAndDontLoop(musicClipName);
            }
            else
            {
                AudioManager.instance.PlayMusic(musicClipName);
            }
        }
        else
        {
            Log.Error("Missing music for playing chapter's '{0}' music. Music key: '{1}'.", chapterId, musicKey);
        }
    }
}
