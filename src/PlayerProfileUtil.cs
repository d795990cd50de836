/*
 * Coroutine helpers that turn an image URL or an arena point total into a Sprite, which they hand
 * to a callback. Downloaded sprites are cached by URL, so a later request for the same URL is
 * answered at once without a new download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerProfileUtil : Singleton<PlayerProfileUtil>
{
	private Dictionary<string, Sprite> playerSprites = new Dictionary<string, Sprite>();

	public IEnumerator GetPlayerSprite(string url, Action<Sprite> cb)
	{
		if (string.IsNullOrEmpty(url))
		{
			cb(null);
			yield break;
		}
		if (playerSprites.ContainsKey(url))
		{
			cb(playerSprites[url]);
			yield break;
		}
		if (!string.IsNullOrEmpty(url))
		{
			WWW _www = new WWW(url);
			yield return _www;
			// Only a download without an error gets a texture, and failures are not cached, so the
			// next call for that URL tries again.
			Texture2D _texture = string.IsNullOrEmpty(_www.error) ? new Texture2D(2, 2) : null;
			if (_texture != null && _texture.LoadImage(_www.bytes))
			{
				Sprite _sprite = Sprite.Create(_texture, new Rect(0f, 0f, _texture.width, _texture.height), Vector2.zero);
				playerSprites[url] = _sprite;
				cb(_sprite);
			}
			else
			{
				if (_texture != null)
				{
					UnityEngine.Object.Destroy(_texture);
				}
				cb(null);
			}
		}
		else
		{
			cb(null);
		}
	}

	public IEnumerator GetPlayerLeagueIcon(int arenaPoints, GameObject host, Action<Sprite> cb)
	{
		ArenaLeaguesDM arenaLeague = Singleton<ArenaLeagueLevelsManager>.instance.GetArenaLeaguesByPoints(arenaPoints);
		if (arenaLeague == null)
		{
			// No league matches these points, so the callback is never called.
			yield break;
		}
		// Each call adds another proxy component to host.
		Texture2DProxy tp = host.AddComponent<Texture2DProxy>();
		yield return StartCoroutine(tp.ChangeAssetCoroutine(arenaLeague.assetPath, arenaLeague.bundleId));
		cb(Sprite.Create(tp.texture, new Rect(0f, 0f, tp.texture.width, tp.texture.height), Vector2.zero));
	}
}
