using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads each bundle once per url and version and keeps it until Unload.
/// </summary>
public static class AssetBundleManager
{
	static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	static WWW download;

	static string Key(string url, int version)
	{
		return url + "#" + version;
	}

	/// <summary>
	/// Writes "Select your truck to play" into the label when the bundle is there, or the
	/// download's error text when not.
	/// </summary>
	public static IEnumerator downloadAssetBundle(string url, int version, UILabel label)
	{
		if (!getAssetBundle(url, version))
		{
			WWW www = new WWW(url);
			download = www;
			yield return www;
			if (download == www)
				download = null;
			if (www.error != null)
			{
				if (label != null)
					label.text = www.error;
				yield break;
			}
			bundles[Key(url, version)] = www.assetBundle;
		}
		if (label != null)
			label.text = "Select your truck to play";
	}

	public static AssetBundle getAssetBundle(string url, int version)
	{
		AssetBundle bundle;
		bundles.TryGetValue(Key(url, version), out bundle);
		return bundle;
	}

	public static void Unload(string url, int version, bool allObjects)
	{
		AssetBundle bundle;
		if (bundles.TryGetValue(Key(url, version), out bundle))
		{
			if (bundle)
				bundle.Unload(allObjects);
			bundles.Remove(Key(url, version));
		}
	}

	public static float GetDownloadPercent()
	{
		return download != null ? download.progress : 0f;
	}
}
