/*
 * Resolves a sprite for a string key through a static cache shared by every caller. Keys starting
 * with "avatar" map to the player's own avatar or a pooled avatar sprite. Any other key is
 * downloaded with ObservableWWW and turned into a sprite. The success callback may run
 * synchronously or later.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SpriteLoader{

	private static Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

	public SpriteLoader(){}

	public static void GetSprite(string url, System.Action<Sprite> successCallback, System.Action errorCallback = null){
		if (SpriteLoader.spriteCache.ContainsKey (url)) {
			if (successCallback != null) successCallback.Invoke (SpriteLoader.spriteCache [url]);
		} else {
			if (url.StartsWith ("avatar")) {
				// The text after the six-letter "avatar" prefix is parsed as an int, and a
				// non-numeric suffix makes int.Parse throw. -1 means the player's own avatar,
				// fetched asynchronously. Other values wrap by modulo: "avatar7" with 5 pooled
				// sprites gives index 2.
				int index = int.Parse (url.Substring (6));
				if (index == -1) {
					Singleton<GameManager>.Instance.profileUser.GetAvatar (new System.Action<Sprite> ((Sprite spr) => {
						SpriteLoader.spriteCache [url] = spr;
						if (successCallback != null) successCallback.Invoke (spr);
					}));
				} else {
					List<Sprite> listAvatar = Singleton<GameManager>.Instance.objectPooler.listAvatar;
					SpriteLoader.spriteCache [url] = listAvatar [index % listAvatar.Count];
					if (successCallback != null) successCallback.Invoke (SpriteLoader.spriteCache [url]);
				}
			} else {
				// Concurrent requests for the same uncached URL each start a download. Failures
				// are not cached, so a later call tries again.
				ObservableWWW.GetWWW (url).Subscribe (new System.Action<WWW> ((WWW www) => {
					// The sprite spans the whole texture with a centred pivot.
					SpriteLoader.spriteCache [url] = Sprite.Create (www.texture, new Rect (0f, 0f, (float)www.texture.width, (float)www.texture.height), new Vector2 (0.5f, 0.5f));
					if (successCallback != null) successCallback.Invoke (SpriteLoader.spriteCache [url]);
				}), new System.Action<System.Exception> ((System.Exception err) => {
					if (errorCallback != null) errorCallback.Invoke ();
				}));
			}
		}
	}

	public static void CacheSprite(string url) {
		SpriteLoader.GetSprite (url, null);
	}

	public static bool IsSpriteLoaded(string url) {
		return SpriteLoader.spriteCache.ContainsKey (url);
	}
}
