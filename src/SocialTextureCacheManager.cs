using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloaded social pictures by URL, shared by every loader for the whole session.
/// </summary>
public static class SocialTextureCacheManager
{
	private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

	public static void CacheTexture(string url, WWW request)
	{
		textures[url] = request.texture;
	}

	public static bool ContainsTexture(string url)
	{
		return !string.IsNullOrEmpty(url) && textures.ContainsKey(url);
	}

	public static Texture2D GetTexture(string url)
	{
		Texture2D texture;
		textures.TryGetValue(url, out texture);
		return texture;
	}
}
