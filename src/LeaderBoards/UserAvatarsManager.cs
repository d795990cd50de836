/*
 * Keeps a process-wide cache of avatar textures keyed by user id, falling back to the Facebook id
 * when the user id is empty. DownloadUserAvatar checks its inputs, skips work when the same URL is
 * already cached, fetches the image with WWW and stores it through SetUserPicture. A failed image
 * is detected by comparing its PNG bytes with a reference texture that is downloaded once and kept
 * in static fields. GetUserPicture and GetUserAvatar only read the cache; they never start a
 * download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData.Schemas;
using UnityEngine;
using Http.Definitions.Responses;

namespace LeaderBoards
{
    /// <summary>
    /// One cache entry; url is kept so that a changed picture URL triggers a new download.
    /// </summary>
    public class UserAvatar
    {
        public string url;
        public Texture picture;
    }

	public static class UserAvatarsManager
	{
        private static Texture _bogusTexture = null;
        private static byte[] _bogusTextureArray = null;
        /// <summary>
        /// Keyed by userId, or by fbId when userId is empty; entries are overwritten and never
        /// removed.
        /// </summary>
        private static Dictionary<string, UserAvatar> userPictures = new Dictionary<string, UserAvatar>();

        public static Texture GetUserPicture(string userId, string fbId)
        {
            UserAvatar ua = GetUserAvatar(userId, fbId);
            if (ua != null)
                return ua.picture;
            return null;
        }

        /// <summary>
        /// Loads a page that is not an image so the texture WWW produces for a non-image response
        /// can be kept as PNG bytes. Later downloads that match those bytes are treated as failed.
        /// </summary>
        private static IEnumerator DownloadBogusTexture()
        {
            Log.Debug("obtaining an example bogus texture by trying to load an HTML page as a texture");
            _bogusTexture = new Texture(); 
            WWW www = new WWW("http://www.google.cl");
            yield return www;
            _bogusTexture = www.texture;
            _bogusTextureArray = (_bogusTexture as Texture2D).EncodeToPNG();
        }

        /// <summary>
        /// A missing or destroyed texture counts as bogus because of Unity's object truth test;
        /// otherwise the texture is re-encoded and compared byte by byte with the reference.
        /// </summary>
        private static bool IsBogus(Texture text)
        {
            if (!text)
                return true;
            byte[] textArray = (text as Texture2D).EncodeToPNG();
            return Equivalent(textArray, _bogusTextureArray);
        }

        public static bool Equivalent(byte[] bytes1, byte[] bytes2)
        {
            // Arrays of different length are unequal without scanning; otherwise the first
            // differing byte ends the check.
            if (bytes1.Length != bytes2.Length)
                return false;

            for (int i = 0; i < bytes1.Length; i++)
            {
                if (!bytes1[i].Equals(bytes2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A coroutine run by the caller. It ends early on an empty URL, an empty id, an unchanged
        /// cached URL, or a URL that is not absolute.
        /// </summary>
        public static IEnumerator DownloadUserAvatar(string userId, string fbId, string pictureUrl)
        {
            if (String.IsNullOrEmpty(pictureUrl))
            {
                Log.Warning("Unable to download picture from empty url: {0}. UserId: {1}, FbId: {2}", pictureUrl, userId, fbId);
                yield break;
            }

            string idToSet = userId;
            if (String.IsNullOrEmpty(userId))
            {
                idToSet = fbId;
            }
            if (String.IsNullOrEmpty(idToSet))
            {
                Log.Warning("Unable to set picture for empty id. userId: {0}, fbId: {1}", userId, fbId);
                yield break;
            }

            if (userPictures == null)
            {
                userPictures = new Dictionary<string, UserAvatar>();
            }
            // A cache hit needs the same URL and a non-null picture, so an entry with a null
            // picture is downloaded again.
            if (userPictures.ContainsKey(idToSet) && userPictures[idToSet].picture != null && userPictures[idToSet].url == pictureUrl)
            {
                yield break;
            }

            Uri targetUri;
            if (!Uri.TryCreate(pictureUrl, UriKind.Absolute, out targetUri))
            {
                Log.Warning("Unable to download picture. Url is not well formed. UserId: {0}, FbId: {1}, uri: {2}", userId, fbId, pictureUrl);
                yield break;
            }

            if (_bogusTextureArray == null)
            {
                // The reference bytes are fetched once before the first real download. The static
                // class has no MonoBehaviour of its own, so the coroutine runs on WorkQueue.
                yield return Singleton<WorkQueue>.instance.StartCoroutine(DownloadBogusTexture());
            }
            WWW data = new WWW(pictureUrl);
            yield return data;
            // The readable texture is used for the bogus test, while the cache stores
            // textureNonReadable.
            if (data != null && data.texture != null && !IsBogus(data.texture))
            {
                SetUserPicture(idToSet, pictureUrl, data.textureNonReadable);
            }
        }

        /// <summary>
        /// Resolves the same cache key as DownloadUserAvatar, userId first and fbId otherwise, and
        /// looks it up.
        /// </summary>
        public static UserAvatar GetUserAvatar(string userId, string fbId)
        {
            string entityId = userId;

            if (String.IsNullOrEmpty(userId))
            {
                entityId = fbId;
            }
            if (String.IsNullOrEmpty(entityId))
            {
                Log.Warning("Unable to lookup for user avatar from empty id. userId: {0}, fbId: {1}", userId, fbId);
                return null;
            }
            return userPictures.TryGetValue(entityId);
        }

        /// <summary>
        /// The key is stored as given, so callers must pass the already-resolved id.
        /// </summary>
        public static void SetUserPicture(string userId, string url, Texture pictureData)
		{
            userPictures[userId] = new UserAvatar
            {
                url = url,
                picture = pictureData
            };
		}
	}
}
